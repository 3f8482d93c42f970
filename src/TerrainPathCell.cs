/*
 * Serializable value holding a height, a 2D position and an added flag.
 */
using UnityEngine;
using System;
 
[Serializable]
public struct TerrainPathCell 
{
	public float 	heightAtCell;
	public Vector2 	position;
	public bool 	isAdded;
}
