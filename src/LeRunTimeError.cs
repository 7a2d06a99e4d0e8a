/*
 * The exception LeValue throws when a null value is read as a number.
 */
using System;

public class LeRunTimeError : Exception
{
    public LeRunTimeError(string msg) : base(msg)
    {
    }
    public LeRunTimeError(string msg, Exception ex) : base(msg, ex)
    {
    }
}
