/*
 * Holds one parsed action: its name, the line it was read at, its outer argument tokens with their
 * full text, and an ordered list of inner arguments, each of which may hold nested actions.
 * ToString here and in ArgumentStruct call each other, adding one tab per level, so a whole nested
 * tree prints as indented text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ActionStruct
{
    public string name;
    public int lineCount;

    public List<string> outerArgList = new List<string>();
    public StringBuilder fullOuterArgument = new StringBuilder();
    public LinkedList<ArgumentStruct> innerArgList = new LinkedList<ArgumentStruct>();

    public ActionStruct(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// True when any inner argument's first token equals argName exactly; arguments with no tokens
    /// are skipped.
    /// </summary>
    public bool HasArg(string argName)
    {
        foreach (ArgumentStruct arg in innerArgList)
        {
            if (arg.Count > 0 && arg[0].Equals(argName) == true)
            {
                return true;
            }
        }

        return false;
    }

    public string ToString(int indentLevel)
    {
        StringBuilder tabBuilder = new StringBuilder();

        for (int i = 0; i < indentLevel; ++i)
        {
            tabBuilder.Append('\t');
        }

        string tab = tabBuilder.ToString();
        StringBuilder builder = new StringBuilder();

        builder.AppendLine(tab + "위치 : " + lineCount);
        builder.AppendLine(tab + "이름 : " + name);
        builder.Append(tab + "외부 인자 : ");


        // Each outer argument is followed by a comma and a space, so the arguments a and b print
        // as "a, b, ".
        foreach (string outerArg in outerArgList)
        {
            builder.Append(outerArg + ", ");
        }
        builder.Append('\n');
        builder.AppendLine(tab + "내부 인자 : ");

        foreach (ArgumentStruct innerArg in innerArgList)
        {
            string argStr = innerArg.ToString(indentLevel + 1);

            builder.AppendLine(argStr);
        }

        return builder.ToString();
    }

}
