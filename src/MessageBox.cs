using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Modal question box: a text with OK and Cancel (Show), or a notice with OK alone (ShowConfirm).
/// A button closes the box first and then runs its callback, so the callback may open another box.
/// Boxes asked for while one is open wait their turn; the same text asked again while it is open
/// or waiting is not added twice.
/// </summary>
public class MessageBox : View
{
	private sealed class Request
	{
		public string text;
		public string title;
		public Utils.VoidDelegate onOk;
		public Utils.VoidDelegate onCancel;
		public bool okOnly;
	}

	/// <summary>
	/// The box on screen, and the ones waiting. Both are dropped when the box is hidden or destroyed
	/// from outside, e.g. when every view is hidden on the way back to login.
	/// </summary>
	private static Request sCurrent;
	private static readonly Queue<Request> sWaiting = new Queue<Request>();

	/// <summary>
	/// Asks a question. OK runs onOk, Cancel runs onCancel (either may be null). A title, when given,
	/// is shown above the text.
	/// </summary>
	public static void Show(string text, Utils.VoidDelegate onOk, Utils.VoidDelegate onCancel = null, string title = null)
	{
		Request request = new Request();
		request.text = text;
		request.title = title;
		request.onOk = onOk;
		request.onCancel = onCancel;
		request.okOnly = false;
		enqueue(request);
	}

	/// <summary>
	/// Shows a notice the player has to acknowledge; OK runs onConfirm.
	/// </summary>
	public static void ShowConfirm(string text, Utils.VoidDelegate onConfirm)
	{
		Request request = new Request();
		request.text = text;
		request.onOk = onConfirm;
		request.okOnly = true;
		enqueue(request);
	}

	private static void enqueue(Request request)
	{
		if (isSame(sCurrent, request))
		{
			return;
		}
		foreach (Request waiting in sWaiting)
		{
			if (isSame(waiting, request))
			{
				return;
			}
		}
		sWaiting.Enqueue(request);
		if (sCurrent == null)
		{
			showNext();
		}
	}

	private static bool isSame(Request a, Request b)
	{
		return a != null && a.text == b.text && a.title == b.title && a.okOnly == b.okOnly;
	}

	private static void showNext()
	{
		if (sWaiting.Count == 0)
		{
			return;
		}
		sCurrent = sWaiting.Dequeue();
		ViewManager.GetInstance().ShowModalView<MessageBox>(LAYER_ALERT, sCurrent);
	}

	protected override void onInit()
	{
		// Above the waiting overlay, so a box shown while a reply is awaited can still be answered.
		layer = LAYER_ALERT;
		mHideSceneOnShow = false;
		UIEventListener.Get(btn_ok).onClick = OnClickOk;
		UIEventListener.Get(btn_cancel).onClick = OnClickCancel;
	}

	protected override void onDestroy()
	{
		dropAll();
	}

	protected override void onShow(object param = null, Type childView = null)
	{
		Request request = param as Request;
		if (request == null)
		{
			return;
		}
		txt_title.SetActive(!string.IsNullOrEmpty(request.title));
		SetLabelText(txt_title, request.title ?? string.Empty);
		SetLabelText(txt_content, request.text);
		btn_cancel.SetActive(!request.okOnly);

		m_main.transform.localScale = Vector3.one;
		StartCoroutine(Utils.ShowPopupWindow(m_main));
	}

	protected override void onHide(Type childView = null)
	{
		// The buttons clear sCurrent before hiding; a box still current here was hidden from
		// outside, which drops it and the waiting ones without running their callbacks.
		if (sCurrent != null)
		{
			dropAll();
		}
	}

	private static void dropAll()
	{
		sCurrent = null;
		sWaiting.Clear();
	}

	void OnClickOk(GameObject go)
	{
		Request request = sCurrent;
		if (request == null)
		{
			return;
		}
		Singleton<AudioMgr>.Instance.PlayClickButton();
		close(request.onOk);
	}

	void OnClickCancel(GameObject go)
	{
		Request request = sCurrent;
		if (request == null)
		{
			return;
		}
		Singleton<AudioMgr>.Instance.PlayClickButton();
		close(request.onCancel);
	}

	/// <summary>
	/// Hides the box, runs the callback, then shows the next waiting box unless the callback already
	/// opened one.
	/// </summary>
	private void close(Utils.VoidDelegate callback)
	{
		sCurrent = null;
		Hide();
		try
		{
			if (callback != null)
			{
				callback();
			}
		}
		finally
		{
			if (sCurrent == null)
			{
				showNext();
			}
		}
	}

	#region View Initialization
	GameObject m_main;
	GameObject txt_title;
	GameObject txt_content;
	GameObject btn_ok;
	GameObject btn_cancel;
	protected override void Awake()
	{
		base.Awake();
		m_main = this.transform.Find("m_main").gameObject;
		txt_title = this.transform.Find("m_main/txt_title").gameObject;
		txt_content = this.transform.Find("m_main/txt_content").gameObject;
		btn_ok = this.transform.Find("m_main/btn_ok").gameObject;
		btn_cancel = this.transform.Find("m_main/btn_cancel").gameObject;
		ViewManager.GetInstance().addView(this);
	}
	#endregion
}
