/*
 * Maps script text to a three-way LeBool. An exact match with a string in the true or false list
 * gives True or False; anything else, including null, gives Other.
 */
using System;

public class LeActionUtility
{
    public static string[] BOOL_STRING_TRUE_LIST = new string[] { "ㅇㅇ", "ㅇ" };
    public static string[] BOOL_STRING_FALSE_LIST = new string[] { "ㄴㄴ", "ㄴ" };
    public static LeBool ParseBoolString(string boolString)
    {
        foreach (string trueString in BOOL_STRING_TRUE_LIST)
        {
            if (trueString.Equals(boolString))
            {
                return LeBool.True;
            }
        }

        foreach (string falseString in BOOL_STRING_FALSE_LIST)
        {
            if (falseString.Equals(boolString))
            {
                return LeBool.False;
            }
        }
        return LeBool.Other;
    }
}
