/*
 * Serializable structs naming a liquid layer's vertical span and an object's snap offset.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

[System.Serializable]
public struct LiquidLayer{
	public string name;
	public float MinY;
	public float MaxY;
}

[System.Serializable]
public struct SnappedObject{
	public string name;
	public Vector3 offset;
}
