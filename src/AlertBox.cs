using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Short notice line near the top of every screen, e.g. "not enough gold". It takes no touches and
/// fades by itself after a moment. Several notices in a row stack upwards, newest at the bottom, and
/// the view hides once the last one has faded.
/// </summary>
public class AlertBox : View
{
	/// <summary>
	/// Seconds a notice stays fully visible, then seconds it takes to fade out.
	/// </summary>
	private const float SHOW_DURATION = 1.5f;
	private const float FADE_DURATION = 0.5f;
	/// <summary>
	/// Height of one notice line; older lines move up by this much for each new one.
	/// </summary>
	private const float LINE_SPACING = 50f;
	/// <summary>
	/// Lines shown at once; a new line past this removes the oldest one at once.
	/// </summary>
	private const int MAX_ALERTS = 4;

	/// <summary>
	/// The lines on screen, oldest first.
	/// </summary>
	private readonly List<GameObject> mAlerts = new List<GameObject>();
	private int mAlertCount;

	/// <summary>
	/// Shows the text of a text-table id formatted with args, e.g. Show(53, 30) for "at most {0}
	/// characters".
	/// </summary>
	public static void Show(int stringId, params object[] args)
	{
		Show(Utils.GetString(stringId, args));
	}

	/// <summary>
	/// Shows a text as it is. A notice already on screen stays, and this one is added below it.
	/// </summary>
	public static void Show(string text)
	{
		ViewManager viewManager = ViewManager.GetInstance();
		AlertBox alertBox = viewManager.GetView<AlertBox>();
		// A shown view does not run onShow again, so the line is added to it directly.
		if (alertBox != null && alertBox.IsShow)
		{
			alertBox.addAlert(text);
		}
		else
		{
			viewManager.ShowView<AlertBox>(LAYER_TOPPEST, text);
		}
	}

	protected override void onInit()
	{
		layer = LAYER_TOPPEST;
		mHideSceneOnShow = false;
	}

	protected override void onDestroy()
	{
	}

	protected override void onShow(object param = null, Type childView = null)
	{
		if (param != null)
		{
			addAlert(param.ToString());
		}
	}

	protected override void onHide(Type childView = null)
	{
		// Lines still fading are dropped with the view; the next Show starts an empty stack.
		StopAllCoroutines();
		foreach (GameObject alert in mAlerts)
		{
			if (alert != null)
			{
				GameObject.Destroy(alert);
			}
		}
		mAlerts.Clear();
	}

	private void addAlert(string text)
	{
		if (mAlerts.Count >= MAX_ALERTS)
		{
			removeAlert(mAlerts[0]);
		}
		foreach (GameObject old in mAlerts)
		{
			old.transform.localPosition += new Vector3(0f, LINE_SPACING, 0f);
		}

		GameObject alert = GameObject.Instantiate(m_alert) as GameObject;
		alert.name = "alert_" + (++mAlertCount);
		alert.transform.parent = m_alerts.transform;
		alert.transform.localPosition = Vector3.zero;
		alert.transform.localScale = Vector3.one;
		alert.SetActive(true);

		GameObject txt_content = alert.transform.Find("txt_content").gameObject;
		AddComponentIfNotExist<UILabel>(txt_content);
		SetLabelText(txt_content, text);
		AddComponentIfNotExist<UIWidget>(alert).alpha = 1f;

		mAlerts.Add(alert);
		StartCoroutine(fadeAlert(alert));
	}

	/// <summary>
	/// Keeps the line for SHOW_DURATION, fades it over FADE_DURATION, then removes it. Real time is
	/// used, so notices also fade while the game is paused.
	/// </summary>
	private IEnumerator fadeAlert(GameObject alert)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < SHOW_DURATION)
		{
			yield return null;
		}

		UIWidget widget = alert != null ? alert.GetComponent<UIWidget>() : null;
		start = Time.realtimeSinceStartup;
		while (alert != null && Time.realtimeSinceStartup - start < FADE_DURATION)
		{
			if (widget != null)
			{
				widget.alpha = 1f - (Time.realtimeSinceStartup - start) / FADE_DURATION;
			}
			yield return null;
		}
		removeAlert(alert);
	}

	private void removeAlert(GameObject alert)
	{
		if (!mAlerts.Remove(alert))
		{
			return;
		}
		if (alert != null)
		{
			GameObject.Destroy(alert);
		}
		if (mAlerts.Count == 0)
		{
			Hide();
		}
	}

	#region View Initialization
	/// <summary>
	/// m_alert is the template line, kept hidden; each notice is a copy of it under m_alerts.
	/// </summary>
	GameObject m_alerts;
	GameObject m_alert;
	protected override void Awake()
	{
		base.Awake();
		m_alerts = this.transform.Find("m_alerts").gameObject;
		m_alert = this.transform.Find("m_alerts/m_alert").gameObject;
		// The template's label is looked up once here, so every copy carries it.
		this.transform.Find("m_alerts/m_alert/txt_content");
		m_alert.SetActive(false);
		ViewManager.GetInstance().addView(this);
	}
	#endregion
}
