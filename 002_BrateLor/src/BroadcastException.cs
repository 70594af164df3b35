/*
 * Exception type that only passes its message to the base Exception.
 */
using System;

public class BroadcastException : Exception
{
    public BroadcastException(string msg)
        : base(msg)
    {

    }
}
