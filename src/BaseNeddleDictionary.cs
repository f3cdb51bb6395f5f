/*
 * Serializable dictionary mapping each wall-block kind to its block component.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseNeddleDictionary : SerializableDictionary<WALLBLOCK_KIND, BaseBlock>
{
}
