/*
 * Maps arithmetic operator symbols to static methods that parse two string operands as integers
 * and return an integer result, with the same symbol and index round trip as the comparison
 * operators. GetCalculator(string) resolves a symbol, GetCalcName and GetCalculatorIndex recover
 * the symbol or its 1 to 5 code from a delegate, and GetCalculator(int) maps the code back. Unlike
 * the comparison predicates, these methods use int.Parse, so non-numeric or null text throws
 * instead of counting as 0.
 */
using System;

public class LeNumberOperator
{
    // 산술 연산자
    private static readonly string OPERATOR_PLUS = "+";
    private static readonly string OPERATOR_MINUS = "-";
    private static readonly string OPERATOR_MULTIPLY = "*";
    private static readonly string OPERATOR_DIVIDE = "/";
    private static readonly string OPERATOR_REST = "%";

    public delegate int Calc(string value1, string value2);
    public static Calc GetCalculator(string op)
    {
        Calc calc = null;
        if (op.Equals(OPERATOR_PLUS))
        {
            calc = Plus;
        }
        else if (op.Equals(OPERATOR_MINUS))
        {
            calc = Minus;
        }
        else if (op.Equals(OPERATOR_MULTIPLY))
        {
            calc = Multiply;
        }
        else if (op.Equals(OPERATOR_DIVIDE))
        {
            calc = Divide;
        }
        else if (op.Equals(OPERATOR_REST))
        {
            calc = Rest;
        }
        else
        {
            // An unknown symbol raises LeParseError; '%' here yields the remainder itself, while
            // the comparison class's '%' tests divisibility.
            throw new LeParseError("잘못된 비교연산자입니다. 입력된 연산자 : " + op);
        }
        return calc;
    }

    public static string GetCalcName(Calc calc)
    {
        if (calc == new Calc(Plus))
        {
            return OPERATOR_PLUS;
        }
        if (calc == new Calc(Minus))
        {
            return OPERATOR_MINUS;
        }
        if (calc == new Calc(Multiply))
        {
            return OPERATOR_MULTIPLY;
        }
        if (calc == new Calc(Divide))
        {
            return OPERATOR_DIVIDE;
        }
        if (calc == new Calc(Rest))
        {
            return OPERATOR_REST;
        }
        throw new LeParseError("어딘가 잘못 되었습니다.");
    }

    /// <summary>
    /// These codes must stay aligned with GetCalculator(int).
    /// </summary>
    public static int GetCalculatorIndex(Calc calc)
    {
        if (calc == new Calc(Plus))
        {
            return 1;
        }
        if (calc == new Calc(Minus))
        {
            return 2;
        }
        if (calc == new Calc(Multiply))
        {
            return 3;
        }
        if (calc == new Calc(Divide))
        {
            return 4;
        }
        if (calc == new Calc(Rest))
        {
            return 5;
        }
        throw new LeParseError("어딘가 잘못 되었습니다.");
    }
    public static Calc GetCalculator(int index)
    {
        Calc calc = null;
        if (index == 1)
        {
            calc = Plus;
        }
        else if (index == 2)
        {
            calc = Minus;
        }
        else if (index == 3)
        {
            calc = Multiply;
        }
        else if (index == 4)
        {
            calc = Divide;
        }
        else if (index == 5)
        {
            calc = Rest;
        }
        else
        {
            throw new LeParseError("잘못된 인덱스입니다. 입력된 인덱스 : " + index);
        }
        return calc;
    }
    private static int Rest(string value1, string value2)
    {
        int i1 = int.Parse(value1);
        int i2 = int.Parse(value2);
        // The remainder keeps the sign of the dividend, so -7 % 3 is -1; a zero divisor throws
        // DivideByZeroException.
        return i1 % i2;
    }
    private static int Plus(string value1, string value2)
    {
        int i1 = int.Parse(value1);
        int i2 = int.Parse(value2);
        // Arithmetic is unchecked by default, so sums past int.MaxValue wrap around instead of
        // throwing.
        return i1+i2;
    }
    private static int Minus(string value1, string value2)
    {
        int i1 = int.Parse(value1);
        int i2 = int.Parse(value2);
        return i1 - i2;
    }
    private static int Multiply(string value1, string value2)
    {
        int i1 = int.Parse(value1);
        int i2 = int.Parse(value2);
        return i1 * i2;
    }
    private static int Divide(string value1, string value2)
    {
        int i1 = int.Parse(value1);
        int i2 = int.Parse(value2);
        // Integer division truncates toward zero: '7' / '2' gives 3 and '-7' / '2' gives -3.
        return i1 / i2;
    }
}
