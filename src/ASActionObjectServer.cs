/*
 * Supplies a sprite and its transform on demand, for actions that have no direct target assigned.
 */
using UnityEngine;

public abstract class ASActionObjectServer : MonoBehaviour 
{
	public abstract PackedSprite ServedSprite { get; }
	public abstract Transform ServedTransform { get; }
}
