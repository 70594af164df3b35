using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary base for serializable lookup tables such as GameManager's audio clip tables.
/// </summary>
[Serializable]
public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
