/*
 * Holds one static shared delegate slot taking an IMovable.
 */
using UnityEngine;

public class MovaleEvent 
{
	public delegate void MovableDelegate(IMovable m);
	
	public static MovableDelegate OnPositionChanged;
}
