/*
 * Keeps the UIRoot's manual height in step with the screen's aspect ratio, rechecking only when
 * the screen size changes. Screens wider than 960:640 get a fixed height; narrower ones get a
 * height from 960 over the width.
 */
using UnityEngine;

/// <summary>
/// 调整UI根节点，兼容宽屏手机
/// </summary>
public sealed class UIZoom : MonoBehaviour 
{
	private const float DefaultScreenWidh = 960f;
	private const float DefaultScreenHeight = 640f;
	// 宽高比
	private const float DefaultRatio = DefaultScreenWidh / DefaultScreenHeight;
	
	private UIRoot        mUiRoot       = null;
	private int           mScreenWidth  = 0;
	private int           mScreenHeight = 0;
	
	private void Awake() 
	{
		mUiRoot              = GetComponent<UIRoot>();
		mUiRoot.manualHeight = (int)DefaultScreenHeight;
		
		// Applies the first size now, since the cached size starts at 0x0 and always differs.
		Update();
	}
	
	private void Update()
	{
		if ( mScreenHeight == Screen.height && mScreenWidth == Screen.width )
		{
			return;
		}
		
		mScreenHeight	= Screen.height;
		mScreenWidth	= Screen.width;
		
		float sw = (float)Screen.width;
		float sh = (float)Screen.height;
		
		if ( sw / sh > DefaultRatio )
		{
			mUiRoot.manualHeight = 638;
		}
		else
		{
			// E.g. 1024x768: floor(960 * 768 / 1024) - 2 = 718.
			mUiRoot.manualHeight = Mathf.FloorToInt( DefaultScreenWidh * sh / sw ) - 2;
		}
	}
}
