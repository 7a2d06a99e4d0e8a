/*
 * Maps the comparison operator symbols used in script conditions to static predicates that compare
 * two string operands, and maps them back again. GetCalculator(string) resolves a symbol.
 * GetCalcName and GetCalculatorIndex recover the symbol or a numeric code from a delegate, and
 * GetCalculator(int) turns that code back into a delegate, so the two index methods must keep the
 * same 1 to 8 numbering. The ordering and remainder predicates parse both operands as integers and
 * count unparsable text as 0, while equality compares the raw strings. Unknown symbols, indexes or
 * delegates raise LeParseError.
 */
using System;

public class LeComparisonOperator
{
    // 비교 연산자
    private static readonly string OPERATOR_LESS = "<";
    private static readonly string OPERATOR_MORE = ">";
    private static readonly string OPERATOR_LESS_EQUAL = "<=";
    private static readonly string OPERATOR_MORE_EQUAL = ">=";
    private static readonly string OPERATOR_EQUAL1 = "=";
    private static readonly string OPERATOR_EQUAL2 = "==";
    private static readonly string OPERATOR_NOT_EQUAL = "!=";
    private static readonly string OPERATOR_REST = "%";
    private static readonly string OPERATOR_HAS_REST = "!%";

    /// <summary>
    /// Both operands arrive as strings; each predicate decides whether to treat them as text or as
    /// numbers.
    /// </summary>
    public delegate bool Calc(string value1, string value2);
    public static Calc GetCalculator(string op)
    {
        Calc calc = null;
        // Matching is exact and ordinal, so extra spaces or any other symbol fall through to the
        // error; '=' and '==' both give Equal, and op must not be null because Equals is called on
        // it.
        if (op.Equals(OPERATOR_LESS))
        {
            calc = Less;
        }
        else if (op.Equals(OPERATOR_MORE))
        {
            calc = More;
        }
        else if (op.Equals(OPERATOR_LESS_EQUAL))
        {
            calc = LessEqual;
        }
        else if (op.Equals(OPERATOR_MORE_EQUAL))
        {
            calc = MoreEqual;
        }
        else if (op.Equals(OPERATOR_EQUAL1) || op.Equals(OPERATOR_EQUAL2))
        {
            calc = Equal;
        }
        else if (op.Equals(OPERATOR_NOT_EQUAL))
        {
            calc = NotEqual;
        }
        else if (op.Equals(OPERATOR_REST))
        {
            calc = Rest;
        }
        else if (op.Equals(OPERATOR_HAS_REST))
        {
            calc = HasRest;
        }
        else
        {
            throw new LeParseError("잘못된 비교연산자입니다. 입력된 연산자 : " + op);
        }
        return calc;
    }

    public static string GetCalcName(Calc calc)
    {
        // Delegate equality compares target and method, so a delegate from GetCalculator for a
        // static method equals a new Calc wrapping the same method. Equal maps back to '=', so a
        // round trip through this method turns '==' into '='.
        if(calc==new Calc(Less))
        {
            return OPERATOR_LESS;
        }
        if (calc == new Calc(More))
        {
            return OPERATOR_MORE;
        }
        if (calc == new Calc(LessEqual))
        {
            return OPERATOR_LESS_EQUAL;
        }
        if (calc == new Calc(MoreEqual))
        {
            return OPERATOR_MORE_EQUAL;
        }
        if (calc == new Calc(Equal))
        {
            return OPERATOR_EQUAL1;
        }
        if (calc == new Calc(NotEqual))
        {
            return OPERATOR_NOT_EQUAL;
        }
        if (calc == new Calc(Rest))
        {
            return OPERATOR_REST;
        }
        if (calc == new Calc(HasRest))
        {
            return OPERATOR_HAS_REST;
        }
        throw new LeParseError("어딘가 잘못 되었습니다.");
    }

    /// <summary>
    /// These codes must match GetCalculator(int); changing either side alone breaks the round trip
    /// between them.
    /// </summary>
    public static int GetCalculatorIndex(Calc calc)
    {
        if (calc == new Calc(Less))
        {
            return 1;
        }
        if (calc == new Calc(More))
        {
            return 2;
        }
        if (calc == new Calc(LessEqual))
        {
            return 3;
        }
        if (calc == new Calc(MoreEqual))
        {
            return 4;
        }
        if (calc == new Calc(Equal))
        {
            return 5;
        }
        if (calc == new Calc(NotEqual))
        {
            return 6;
        }
        if (calc == new Calc(Rest))
        {
            return 7;
        }
        if (calc == new Calc(HasRest))
        {
            return 8;
        }
        throw new LeParseError("어딘가 잘못 되었습니다.");
    }
    public static Calc GetCalculator(int index)
    {
        Calc calc = null;
        if (index==1)
        {
            calc = Less;
        }
        else if (index == 2)
        {
            calc = More;
        }
        else if (index == 3)
        {
            calc = LessEqual;
        }
        else if (index == 4)
        {
            calc = MoreEqual;
        }
        else if (index == 5)
        {
            calc = Equal;
        }
        else if (index == 6)
        {
            calc = NotEqual;
        }
        else if (index == 7)
        {
            calc = Rest;
        }
        else if (index == 8)
        {
            calc = HasRest;
        }
        else
        {
            throw new LeParseError("잘못된 인덱스입니다. 입력된 인덱스 : " + index);
        }
        return calc;
    }
    /// <summary>
    /// True when value1 is not divisible by value2: 7 and 3 give true, 6 and 3 give false.
    /// </summary>
    private static bool HasRest(string value1, string value2)
    {
        return !Rest(value1,value2);
    }
    private static bool Rest(string value1, string value2)
    {
        int i1 = 0;
        int i2 = 0;
        // Unparsable operands count as 0; TryParse already sets 0 on failure, so this assignment
        // only makes that fallback explicit.
        if (!int.TryParse(value1, out i1))
        {
            i1 = 0;
        }
        if (!int.TryParse(value2, out i2))
        {
            i2 = 0;
        }
        // Example: '9' and '3' give true. A second operand that parses to 0, or fails to parse,
        // makes % throw DivideByZeroException.
        bool result = i1 % i2 == 0;
        return result;
    }
    private static bool Less(string value1, string value2)
    {
        int i1 = 0;
        int i2 = 0;
        if (!int.TryParse(value1, out i1))
        {
            i1 = 0;
        }
        if (!int.TryParse(value2, out i2))
        {
            i2 = 0;
        }
        // The comparison is numeric rather than textual: '10' < '9' is false here, and 'abc' < '1'
        // is true because 'abc' counts as 0.
        bool result = i1 < i2;
        return result;
    }
    private static bool More(string value1, string value2)
    {
        int i1 = 0;
        int i2 = 0;
        if (!int.TryParse(value1, out i1))
        {
            i1 = 0;
        }
        if (!int.TryParse(value2, out i2))
        {
            i2 = 0;
        }
        bool result = i1 > i2;
        return result;
    }
    private static bool LessEqual(string value1, string value2)
    {
        int i1 = 0;
        int i2 = 0;
        if (!int.TryParse(value1, out i1))
        {
            i1 = 0;
        }
        if (!int.TryParse(value2, out i2))
        {
            i2 = 0;
        }
        bool result = i1 <= i2;
        return result;
    }
    private static bool MoreEqual(string value1, string value2)
    {
        int i1 = 0;
        int i2 = 0;
        if (!int.TryParse(value1, out i1))
        {
            i1 = 0;
        }
        if (!int.TryParse(value2, out i2))
        {
            i2 = 0;
        }
        bool result = i1 >= i2;
        return result;
    }
    private static bool Equal(string value1, string value2)
    {
        // Equality is exact string comparison, so '01' and '1' are unequal even though the
        // ordering predicates treat them as the same number; value1 must not be null.
        bool result = value1.Equals(value2);
        return result;
    }
    private static bool NotEqual(string value1, string value2)
    {
        bool result = !value1.Equals(value2);
        return result;
    }
}
