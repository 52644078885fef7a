/*
 * Plain value type that bundles a name, a colour and a drag amount.
 */
using UnityEngine;

public struct OptionalMiddleStruct 
{
	public string name;
	public Color color;
	public float drag;
}
