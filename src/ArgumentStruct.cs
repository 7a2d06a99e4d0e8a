/*
 * Holds one inner argument of an action: its tokens, the full text it was read from, and any
 * actions nested inside it. Count and the indexer read straight from tokens, so an index outside
 * 0..Count-1 throws as List<T> does.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ArgumentStruct {
    public List<string> tokens = new List<string>();
    public List<ActionStruct> actionList = new List<ActionStruct>();

    public StringBuilder fullArgument = new StringBuilder();

    public int Count
    {
        get
        {
            return tokens.Count;
        }
    }

    public string this[int index]
    {
        get
        {
            return tokens[index];
        }
    }

    /// <summary>
    /// Names are matched by exact, case-sensitive string equality.
    /// </summary>
    public bool HasAction(string actionName)
    {
        foreach (ActionStruct a in actionList)
        {
            if (a.name.Equals(actionName) == true)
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

        builder.AppendLine(tab + "전체 문장 : " + fullArgument);
        builder.AppendLine(tab + "내부 스크립트 : ");

        // Nested actions print at indentLevel + 1, recursing back through ActionStruct.ToString.
        foreach (ActionStruct action in actionList)
        {
            string str = action.ToString(indentLevel + 1);
            builder.AppendLine(str);
        }

        return builder.ToString();
    }
}
