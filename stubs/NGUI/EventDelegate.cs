// Stand-in for NGUI's EventDelegate: a callback kept in the lists that buttons, toggles and tweens fire.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	// Fires every callback of the list, in order (a callback may change the list meanwhile).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			del.Execute();
	}
}
