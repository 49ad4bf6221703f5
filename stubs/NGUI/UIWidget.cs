// Stand-in for NGUI's UIWidget: a rectangle of the interface with size, pivot, depth and colour. No
// renderer: OnFill is never driven, there is no draw call, and panel bookkeeping does nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public delegate void OnDimensionsChanged();
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	// Called when the width or height changes.
	public OnDimensionsChanged onChange;
	public OnPostFillCallback onPostFill;

	protected int mWidth = 100;
	protected int mHeight = 100;
	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth;
	protected Material mMat;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetSize(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetSize(mWidth, value); }
	}

	public virtual int minWidth
	{
		get { return 2; }
	}

	public virtual int minHeight
	{
		get { return 2; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// The alpha as drawn: the widget's own times its panel's.
	public float finalAlpha
	{
		get
		{
			UIPanel p = panel;
			return p != null ? mColor.a * p.alpha : mColor.a;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	// Where the pivot sits inside the rectangle: (0, 0) bottom left to (1, 1) top right.
	public Vector2 pivotOffset
	{
		get
		{
			float x = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0f
				: mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? 1f : 0.5f;
			float y = mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 0f
				: mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Texture mainTexture
	{
		get
		{
			Material mat = material;
			return mat != null ? mat.mainTexture : null;
		}
	}

	// The rectangle in local coordinates: (left, bottom, right, top).
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float left = -offset.x * mWidth;
			float bottom = -offset.y * mHeight;
			return new Vector4(left, bottom, left + mWidth, bottom + mHeight);
		}
	}

	// The nearest panel at or above this widget.
	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel[] panels = t.GetComponents<UIPanel>();
				if (panels.Length > 0)
					return panels[0];
			}
			return null;
		}
	}

	// The draw call the widget's geometry went into: there is none without a renderer.
	public UIDrawCall drawCall
	{
		get { return null; }
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	public virtual void MakePixelPerfect()
	{
	}

	public void RemoveFromPanel()
	{
	}

	public void MarkAsChanged()
	{
	}

	void SetSize(int w, int h)
	{
		w = Mathf.Max(w, minWidth);
		h = Mathf.Max(h, minHeight);
		if (w == mWidth && h == mHeight)
			return;
		mWidth = w;
		mHeight = h;
		if (onChange != null)
			onChange();
	}

	protected virtual void Awake()
	{
		mWidth = Mathf.Max(mWidth, minWidth);
		mHeight = Mathf.Max(mHeight, minHeight);
	}

	protected virtual void OnEnable()
	{
		OnInit();
	}

	protected virtual void Start()
	{
		OnStart();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnStart()
	{
	}
}
