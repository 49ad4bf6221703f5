/*
 * Alternates a UILabel between two texts with a fade. Over a cycle of four periods it shows old,
 * new, new, old text, while alpha falls in even periods and rises in odd ones, so each text change
 * happens at alpha 0. StartSwitch adds or reuses the component and starts it. StopSwitch sets a
 * final text, the old text by default, restores full alpha and disables the component.
 */
using UnityEngine;

public class UITextSwitchAni : MonoBehaviour
{
	public string newText;

	private string mOldText = string.Empty;
	private UILabel mLabel;
	private float mStartTime;
	private bool mTextSet;

	public float duration = 1f;

	public static void StartSwitch( GameObject labelObj, string oldText, string newText, float period = 1f )
	{
		UITextSwitchAni ani = labelObj.GetComponent<UITextSwitchAni>();
		if ( ani == null )
		{
			ani = labelObj.AddComponent<UITextSwitchAni>();
		}
		
		ani.SetSwitchText( oldText, newText, period );
		ani.enabled = true;
	}
	
	public static void StopSwitch( GameObject labelObj, string text = null )
	{
		UITextSwitchAni ani = labelObj.GetComponent<UITextSwitchAni>();
		if ( ani == null )
		{
			return;
		}
		
		if ( text == null )
		{
			text = ani.mOldText;
		}
		// StopSwitch may run before Start has looked up the label, so it is fetched here.
		if ( ani.mLabel == null )
		{
			ani.mLabel = labelObj.GetComponent<UILabel>();
		}
		ani.mLabel.text = text;
		ani.ResetAlpha();
		
		ani.enabled = false;
	}
	
	public void SetSwitchText( string text1, string text2, float period = 1f )
	{
		mOldText = text1;
		mTextSet = true;
		newText = text2;
		duration = period;
		mStartTime = Time.time;
		ResetAlpha();
	}
	
	public void SaveOldText()
	{
		if ( mLabel != null)
		{
			mOldText = mLabel.text;
		}
	}
	
	public void ResetAlpha()
	{
		if ( mLabel != null )
		{
			mLabel.alpha = 1f;
		}
	}
	
	void Start()
	{
		if (duration < 0.1)
		{
			duration = 0.1f;
		}

		mLabel = GetComponent<UILabel>();
		// On a freshly added component, Start runs after SetSwitchText, so the label's current
		// text is only taken when no old text was passed in.
		if ( !mTextSet )
		{
			mOldText = mLabel.text;
		}
		mStartTime = Time.time;
	}
	
	/// <summary>
	/// Re-enabling restarts the cycle from the old text at full alpha.
	/// </summary>
	void OnEnable()
	{
		mStartTime = Time.time;
	}

	void LateUpdate()
	{
		float passtime = Time.time - mStartTime;

		// E.g. duration 1 and 2.5 s elapsed: period 2, phase 2 shows the new text and alpha is 1 -
		// 0.5 = 0.5.
		int passduration = (int)(passtime / duration);
		int phase = passduration % 4;
		if (phase == 0 || phase == 3)
		{
			mLabel.text = mOldText;
		}
		else
		{
			mLabel.text = newText;
		}

		if (passduration % 2 == 0)
		{
			mLabel.alpha = 1 - (passtime - duration * passduration) / duration;
		}
		else
		{
			mLabel.alpha = (passtime - duration * passduration) / duration;
		}
	}
}
