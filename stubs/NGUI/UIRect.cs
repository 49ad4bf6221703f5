// Stand-in for NGUI's UIRect: what widgets and panels share (the alpha a TweenAlpha fades).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
