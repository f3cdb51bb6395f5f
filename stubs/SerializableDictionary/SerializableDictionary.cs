// Stand-in for the SerializableDictionary asset: a dictionary that keeps its entries in insertion
// order, as its serialized key and value lists do.
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue> : OrderedDictionary<TKey, TValue>
{
}
