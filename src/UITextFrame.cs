/*
 * Sizes and places a child UISprite as a padded background behind a child UILabel. The sprite
 * takes the label's pivot, gets the label's size plus padding on both sides, and is shifted
 * outward from the label's position by the padding. style limits the change to width and x, height
 * and y, or both. UpdateSize is called here only from Awake, so it must be called again after the
 * label changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITextFrame : MonoBehaviour
{
	private Vector2 mSize = new Vector2( 1f, 1f );
	private UILabel mLabel;
	private UISprite mBackground;

	public enum Style
	{
		Horizontal,
		Vertical,
		Both
	}

	public Vector2 padding = new Vector2( 5f, 5f );
	public Style style = Style.Both;
	
	void Awake()
	{
		mLabel = gameObject.GetComponentInChildren<UILabel>();
		mBackground = gameObject.GetComponentInChildren<UISprite>();
		UpdateSize();
	}
	
	public Vector2 Size
	{
		get
		{
			return mSize;
		}
	}
	
	public UILabel Label
	{
		get { return mLabel; }
	}
	
	public UISprite Background
	{
		get { return mBackground; }
	}

	public void SetLabelText( string text )
	{
		if ( mLabel != null )
		{
			mLabel.text = text;
		}
	}
	
	public void UpdateSize()
	{
		// If either child is missing, the method only retries the lookup and returns without
		// resizing, so a second call is needed once both exist.
		if ( mLabel == null || mBackground == null )
		{
			mLabel = gameObject.GetComponentInChildren<UILabel>();
			mBackground = gameObject.GetComponentInChildren<UISprite>();
			return;
		}
		
		mBackground.pivot = mLabel.pivot;
		// E.g. a 100x20 label with padding (5, 5) gives 110x30.
		mSize.x = mLabel.width + padding.x * 2f;
		mSize.y = mLabel.height + padding.y * 2f;
		
		if ( style != Style.Vertical )
		{
			mBackground.width = (int)mSize.x;
		}
		
		if ( style != Style.Horizontal )
		{
			mBackground.height = (int)mSize.y;
		}
		
		Vector2 offset;
		
		// Moves the background's pivot point outward by the padding, e.g. TopLeft with padding (5,
		// 5) puts it 5 left and 5 up of the label's pivot, so the label sits inside with even
		// margins; Center needs no shift.
		switch ( mBackground.pivot )
		{
		case UIWidget.Pivot.TopLeft:
			offset = new Vector2( -padding.x, padding.y );
			break;
		case UIWidget.Pivot.Top:
			offset = new Vector2( 0f, padding.y );
			break;
		case UIWidget.Pivot.TopRight:
			offset = new Vector2( padding.x, padding.y );
			break;
		case UIWidget.Pivot.Left:
			offset = new Vector2( -padding.x, 0f );
			break;
		case UIWidget.Pivot.Right:
			offset = new Vector2( padding.x, 0f );
			break;
		case UIWidget.Pivot.BottomLeft:
			offset = new Vector2( -padding.x, -padding.y );
			break;
		case UIWidget.Pivot.Bottom:
			offset = new Vector2( 0f, -padding.y );
			break;
		case UIWidget.Pivot.BottomRight:
			offset = new Vector2( padding.x, -padding.y );
			break;
		default:
			offset = new Vector2( 0f, 0f );
			break;
		}
		
		Vector3 backgroundpos = mBackground.transform.localPosition;
		Vector3 labelpos = mLabel.transform.localPosition;
		
		if ( style != Style.Vertical )
		{
			backgroundpos.x = labelpos.x + offset.x;
		}
		
		if ( style != Style.Horizontal )
		{
			backgroundpos.y = labelpos.y + offset.y;
		}
		
		mBackground.transform.localPosition = backgroundpos;
	}
}
