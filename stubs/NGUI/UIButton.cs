// Stand-in for NGUI's UIButton: a clickable object whose click fires its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	// Whether it takes clicks: switched through its collider, if it has one.
	public bool isEnabled
	{
		get
		{
			Collider c = FindCollider();
			return enabled && (c == null || c.enabled);
		}
		set
		{
			Collider c = FindCollider();
			if (c != null)
				c.enabled = value;
			else
				enabled = value;
		}
	}

	// Looked up without making one (a placeholder object would make a blank collider on request).
	Collider FindCollider()
	{
		Collider[] colliders = GetComponents<Collider>();
		return colliders.Length > 0 ? colliders[0] : null;
	}

	// The sprite the button shows when idle, set on its own UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}
}
