// Stand-in for NGUI's UIToggle: a checkbox, or a radio button when it has a group (turning one on turns
// the others of its group off). A change fires onChange with current set to the toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> active = new List<UIToggle>();

	// The toggle whose onChange is firing.
	public static UIToggle current;

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
				return;
			mValue = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in active.ToArray())
					if (other != this && other.group == group)
						other.value = false;
			}
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	void OnEnable()
	{
		active.Add(this);
	}

	void OnDisable()
	{
		active.Remove(this);
	}
}
