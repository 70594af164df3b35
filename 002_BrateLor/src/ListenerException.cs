using System;

/// <summary>
/// Exception thrown when an error occurs related to listeners
/// </summary>
public class ListenerException : Exception
{
    /// <summary>
    /// Carries only a message, with no inner exception.
    /// </summary>
    public ListenerException(string msg)
        : base(msg)
    {

    }
}
