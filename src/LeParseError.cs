/*
 * The exception the operator lookups throw for unknown symbols, codes or delegates.
 */
using System;

public class LeParseError : Exception
{
    public LeParseError(string msg) : base(msg)
    {
    }
    public LeParseError(string msg, Exception ex) : base(msg, ex)
    {
    }
}
