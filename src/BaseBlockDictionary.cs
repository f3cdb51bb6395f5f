/*
 * Serializable dictionary mapping each block kind to its block component.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseBlockDictionary:SerializableDictionary<BLOCK_KIND, BaseBlock>
{
}
