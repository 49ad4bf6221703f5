/*
 * Shows a long list in an NGUI scroll view while keeping live objects only for the visible rows. A
 * template cell under the child "panel" is cloned or reused from a pool, filled through a
 * caller-supplied callback, and laid out in index order. Reset or SetCellNum set the row count and
 * raise flags. Update then calls Rerange, which uses CalVisibleRange to find the visible index
 * span, recycles cells outside it and fills the new ones. RangeCells positions the cells and
 * stretches an invisible placeholder widget to the full content length, so the scroll view's
 * bounds cover every row. MoveTo only records a target, which DoMoveTo turns into a drag amount on
 * the next Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIScrollPanel2 : MonoBehaviour
{
	public delegate void FillCell( GameObject cell, int index );
	public delegate void CleanCell( GameObject cell );

	private UIScrollView mScrollView;
	private Transform mPanelTransform;
	private UIPanel mPanel;
	private GameObject mCell;
	private UIWidget mPlaceholder;
	private FillCell mFillFunc;
	private CleanCell mCleanFunc;
	
	private int mCellMax;
	private Vector3 mCellSize;
	
	private Vector3 mFirstCellOffset;
	private Vector3 mPlaceHolderPos;
	
	/// <summary>
	/// Live cells keyed by row index; sorted so RangeCells and DoMoveTo walk rows in ascending
	/// order.
	/// </summary>
	private SortedDictionary<int, GameObject> mIndex2Cell = new SortedDictionary<int, GameObject>();
	/// <summary>
	/// Hidden cells ready for reuse; MakeCell takes from the front, recycling appends at the back.
	/// </summary>
	private LinkedList<GameObject> mCellObjCache = new LinkedList<GameObject>();

	[SerializeField] private int mGap = 10;

	/// <summary>
	/// -1 means no jump is pending.
	/// </summary>
	private int mMoveToIndex = -1;

	public int addTestCellNum = 5;
	public bool addTestCell = false;

	/// <summary>
	/// When false, RangeCells and DoMoveTo measure each live cell instead of using the template
	/// size.
	/// </summary>
	public bool fixedCellSize = true;

	private bool mIsMoving = false;
	private bool mNeedUpdate = false;
	private bool mNeedRefill = false;

	/// <summary>
	/// Visible span from the last full Rerange; -1 makes the next comparison fail so a rebuild
	/// happens.
	/// </summary>
	private int mLastIndexBegin = -1;
	private int mLastIndexEnd = -1;

	/// <summary>
	/// Row under the pointer when a drag began; Rerange will not recycle it while dragging.
	/// </summary>
	private GameObject mDraggingCell = null;

	/// <summary>
	/// Requires a child named "panel" with both a UIPanel and a UIScrollView, and under it a
	/// template named "cell" or "m_cell"; if either is missing, the lookups below fail with a null
	/// reference.
	/// </summary>
	private void Awake()
	{
		mPanelTransform = transform.Find("panel");
		mPanel = mPanelTransform.GetComponent<UIPanel>();
		mScrollView = mPanelTransform.GetComponent<UIScrollView>();
		mScrollView.onDragStarted = OnDragStart;
		mScrollView.onStoppedMoving = OnMovingStopped;
		
		Transform tmpCell = mPanelTransform.Find("cell");
		if ( tmpCell == null )
		{
			tmpCell = mPanelTransform.Find("m_cell");
		}
		
		mCell = tmpCell.gameObject;
		// The template is hidden and becomes the first pooled cell, so the first row shown reuses
		// it and Instantiate is needed only for later rows.
		mCell.SetActive(false);
		mCellObjCache.AddLast(mCell);
		
		// Size is measured once from the template's widgets; in fixed-size mode every row uses
		// this size.
		Bounds cellBounds = NGUIMath.CalculateRelativeWidgetBounds( tmpCell, true );
		mCellSize = cellBounds.size;
		
		GameObject placeholder = new GameObject();
		placeholder.name = "__placeholder__";
		mPlaceholder = placeholder.AddComponent<UIWidget>();
		placeholder.layer = mCell.layer;
		
		// mFirstCellOffset shifts cell 0 so the left or top edge of its bounds meets the
		// placeholder's start, e.g. a cell whose bounds run from x -50 to 50 gets an x offset of
		// 50.
		if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			mPlaceholder.pivot = UIWidget.Pivot.Left;
			mFirstCellOffset = new Vector3( -cellBounds.min.x, 0f, 0f );
		}
		else
		{
			mPlaceholder.pivot = UIWidget.Pivot.Top;
			mFirstCellOffset = new Vector3( 0f, -cellBounds.max.y, 0f );
		}
		
		// ShowCell parents the placeholder under the panel; the placeholder and all later cells
		// then use the template's original local position as their origin.
		ShowCell( placeholder );
		mPlaceHolderPos = mCell.transform.localPosition;
		placeholder.transform.localPosition = mPlaceHolderPos;
		mScrollView.ResetPosition();
	}
	
	public UIPanel Panel
	{
		get{ return mPanel; }
	}
	
	public UIScrollView ScrollView
	{
		get{ return mScrollView; }
	}
	
	/// <summary>
	/// Also clears the cached visible span and sets both flags, so Rerange cannot take its early
	/// exit and the next Update refills every visible row.
	/// </summary>
	public void Reset( int cellNum, FillCell fillFunc, CleanCell cleanFunc = null )
	{
		SetCellNum( cellNum );
		
		mFillFunc = fillFunc;
		mCleanFunc = cleanFunc;
		mScrollView.ResetPosition();
		
		mLastIndexBegin = mLastIndexEnd = -1;
		mDraggingCell = null;
		
		mNeedUpdate = true;
		mNeedRefill = true;
	}
	
	/// <summary>
	/// Runs only on rows that currently have a live cell, in ascending index order; an exception
	/// from one row is logged and the rest still run.
	/// </summary>
	public void UpdateAllCell( FillCell func )
	{
		foreach ( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
		{
			try
			{
				func( kvp.Value, kvp.Key );
			}
			catch ( Exception e )
			{
				Debug.LogException( e );
			}
		}
	}
	
	/// <summary>
	/// Does nothing if the row has no live cell, for instance because it is scrolled out of view.
	/// </summary>
	public void UpdateCell( int index, FillCell func )
	{
		GameObject go = null;
		if ( mIndex2Cell.TryGetValue( index, out go ) )
		{
			try
			{
				func( go, index );
			}
			catch ( Exception e )
			{
				Debug.LogException( e );
			}
		}
	}
	
	/// <summary>
	/// Repeating the current count does nothing. Negative counts become 0, and 0 recycles all live
	/// cells at once; any other change is applied by the next Rerange.
	/// </summary>
	public void SetCellNum( int num )
	{
		if ( mCellMax != num )
		{
			mCellMax = num;
			
			if ( mCellMax < 0 )
			{
				mCellMax = 0;
			}
			
			if ( mCellMax == 0 )
			{
				Clear();
			}
			else
			{
				mNeedUpdate = true;
				mNeedRefill = true;
			}
		}
	}
	
	public void SetGap( int gap )
	{
		mGap = gap;
	}
	
	/// <summary>
	/// Zeroing the count makes Rerange return at once until a new count is set.
	/// </summary>
	public void Clear()
	{
		mCellMax = 0;
		
		foreach ( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
		{
			GameObject go = kvp.Value;
			mCellObjCache.AddLast( go );
			
			if ( mCleanFunc != null )
			{
				try
				{
					mCleanFunc( go );
				}
				catch ( Exception e )
				{
					Debug.LogException( e );
				}
			}
			
			go.SetActive( false );
		}
		
		mIndex2Cell.Clear();
	}
	
	/// <summary>
	/// Brings the live cells in line with the visible span: rows outside it go back to the pool,
	/// missing rows inside it are taken from the pool and filled, and with mNeedRefill set the rows
	/// already shown are cleaned and filled again.
	/// </summary>
	public void Rerange()
	{
		if ( mCellMax <= 0 )
		{
			return;
		}
		
		int indexBegin, indexEnd;
		CalVisibleRange( out indexBegin, out indexEnd );
		
		// Nothing changed since the last pass, so only the pending flag is cleared.
		if ( !mNeedRefill && mLastIndexBegin == indexBegin && mLastIndexEnd == indexEnd )
		{
			mNeedUpdate = false;
			return;
		}
		
		mLastIndexBegin = indexBegin;
		mLastIndexEnd = indexEnd;
		
		// Indexes are collected first because mIndex2Cell cannot be modified while its keys are
		// being enumerated.
		List<int> hideIndexes = new List<int>();
		foreach ( int index in mIndex2Cell.Keys )
		{
			if ( index >= indexBegin && index <= indexEnd )
			{
				continue;
			}
			
			hideIndexes.Add( index );
		}
		
		foreach ( int index in hideIndexes )
		{
			GameObject go = mIndex2Cell[index];
			// The dragged row stays live and in the map even when it leaves the span, so the
			// object receiving the drag stays active; a later pass recycles it.
			if ( mScrollView.isDragging && mDraggingCell == go )
			{
				continue;
			}
			
			mCellObjCache.AddLast( go );
			mIndex2Cell.Remove( index );
			
			if ( mCleanFunc != null )
			{
				try
				{
					mCleanFunc( go );
				}
				catch ( Exception e )
				{
					Debug.LogException( e );
				}
			}
			
			go.SetActive( false );
		}
		
		for ( int i = indexBegin; i <= indexEnd; ++ i )
		{
			if ( !mIndex2Cell.ContainsKey( i ) )
			{
				GameObject go = MakeCell();
				ShowCell( go );
				
				if ( mFillFunc != null )
				{
					try
					{
						mFillFunc( go, i );
					}
					catch ( Exception e )
					{
						Debug.LogException( e );
					}
				}
				
				mIndex2Cell.Add( i, go );
			}
			else if ( mNeedRefill )
			{
				GameObject go = mIndex2Cell[i];
				
				if ( mCleanFunc != null )
				{
					try
					{
						mCleanFunc( go );
					}
					catch ( Exception e )
					{
						Debug.LogException( e );
					}
				}
				
				if ( mFillFunc != null )
				{
					try
					{
						mFillFunc( go, i );
					}
					catch ( Exception e )
					{
						Debug.LogException( e );
					}
				}
			}
		}
		
		// RangeCells must run after the live set is final, since it places those cells and sizes
		// the placeholder from the row count.
		RangeCells();
		mNeedRefill = false;
		mNeedUpdate = false;
	}

	public void MoveTo( int index )
	{
		mMoveToIndex = index;
	}

	/// <summary>
	/// Turns mMoveToIndex into an NGUI drag amount, where 0 is the start and 1 the end, and applies
	/// it. Indexes past the end are clamped to the last row, and index 0 simply resets the scroll
	/// position.
	/// </summary>
	private void DoMoveTo()
	{
		int index = mMoveToIndex;
		
		if ( index < 0 )
		{
			return;
		}
		
		if ( index >= mCellMax )
		{
			index = mCellMax - 1;
		}

		if ( index == 0 )
		{
			mScrollView.ResetPosition();
			mNeedUpdate = true;
			mMoveToIndex = -1;
			return;
		}

		Vector4 clipRange = mPanel.finalClipRegion;
		
		float amountEx = 0f;
		
		if ( fixedCellSize )
		{
			if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				float placeholderWidth   = mPlaceholder.width;
				// The row's position is measured from the content start plus half the view; the
				// amount is its excess over one view width divided by the scrollable length. E.g.
				// width 100, gap 10, view 400, placeholder 2000, index 5: 550 + 50 + 200 = 800,
				// amount (800 - 400) / 1600 = 0.25.
				float objLocalPosx       = index * ( mCellSize.x + mGap ) + mCellSize.x * 0.5f + clipRange.z * 0.5f;

				// Rows whose position stays within one view width leave the amount at 0.
				if ( objLocalPosx > clipRange.z )
				{
					amountEx = ( objLocalPosx - clipRange.z ) / ( placeholderWidth - clipRange.z );
				}
			}
			else
			{
				float placeholderHeight   = mPlaceholder.height;
				float objLocalPosy        = index * ( mCellSize.y + mGap ) + mCellSize.y * 0.5f + clipRange.w * 0.5f;

				if ( objLocalPosy > clipRange.w )
				{
					amountEx = ( objLocalPosy - clipRange.w ) / ( placeholderHeight - clipRange.w );
				}
			}
		}
		else
		{
			if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				float placeholderWidth   = mPlaceholder.width;
				float objLocalPosx;

				// With variable sizes, rows at or before the first visible one step from the start
				// by the template size. Rows at or after the last visible one step back from the
				// placeholder's far end. Rows in between add the measured widths of the live cells
				// that come before the target in index order.
				if ( index <= mLastIndexBegin )
				{
					objLocalPosx = index * ( mCellSize.x + mGap ) + mCellSize.x * 0.5f + clipRange.z * 0.5f;
				}
				else if ( index >= mLastIndexEnd )
				{
					objLocalPosx = placeholderWidth - ( ( mCellMax - index - 1 ) * ( mCellSize.x + mGap ) )
					               - mCellSize.x * 0.5f + clipRange.z * 0.5f;
				}
				else
				{
					objLocalPosx = mLastIndexBegin * ( mCellSize.x + mGap ) + mCellSize.x * 0.5f + clipRange.z * 0.5f;
					foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
					{
						if ( kvp.Key == index )
						{
							break;
						}
						
						GameObject go = kvp.Value;
						objLocalPosx += NGUIMath.CalculateRelativeWidgetBounds( go.transform, false ).size.x;
					}
				}
				
				if ( objLocalPosx > clipRange.z )
				{
					amountEx = ( objLocalPosx - clipRange.z ) / ( placeholderWidth - clipRange.z );
				}
			}
			else
			{
				float placeholderHeight   = mPlaceholder.height;
				float objLocalPosy;

				if ( index <= mLastIndexBegin )
				{
					objLocalPosy = index * ( mCellSize.y + mGap ) + mCellSize.y * 0.5f + clipRange.w * 0.5f;
				}
				else if ( index >= mLastIndexEnd )
				{
					objLocalPosy = placeholderHeight - ( ( mCellMax - index - 1 ) * ( mCellSize.y + mGap ) )
					               - mCellSize.y * 0.5f + clipRange.w * 0.5f;
				}
				else
				{
					objLocalPosy = mLastIndexBegin * ( mCellSize.y + mGap ) + mCellSize.y * 0.5f + clipRange.w * 0.5f;
					foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
					{
						if ( kvp.Key == index )
						{
							break;
						}
						
						GameObject go = kvp.Value;
						objLocalPosy += NGUIMath.CalculateRelativeWidgetBounds( go.transform, false ).size.y;
					}
				}
				
				if ( objLocalPosy > clipRange.w )
				{
					amountEx = ( objLocalPosy - clipRange.w ) / ( placeholderHeight - clipRange.w );
				}
			}
		}
		
		mScrollView.SetDragAmount( amountEx, amountEx, false );
		
		mMoveToIndex = -1;
	}
	
	private void RangeCells()
	{
		if ( fixedCellSize )
		{
			if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
				{
					GameObject go = kvp.Value;
					Transform t = go.transform;
					
					Vector3 p         = t.localPosition;
					// Positions are truncated to whole units; row k sits k steps of size plus gap
					// from row 0, e.g. width 100 and gap 10 put row 3 at 330 past the origin.
					p.x               = (int) ( mPlaceHolderPos.x + mFirstCellOffset.x + ( mCellSize.x + mGap ) * kvp.Key );
					p.y               = mPlaceHolderPos.y;
					p.z               = mPlaceHolderPos.z;
					t.localPosition   = p;
				}
				
				// n rows take n * (size + gap) - gap, e.g. 5 rows of 100 with gap 10 give 540. The
				// result is never less than the clip width minus the softness on both sides.
				mPlaceholder.width    = Mathf.CeilToInt( Math.Max( ( mCellSize.x + mGap ) * mCellMax - mGap, mPanel.baseClipRegion.z - mPanel.clipSoftness.x * 2f ) );
				mPlaceholder.height   = Mathf.CeilToInt( mCellSize.y );
			}
			else
			{
				foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
				{
					GameObject go = kvp.Value;
					Transform t = go.transform;
					
					Vector3 p         = t.localPosition;
					p.x               = mPlaceHolderPos.x;
					// Vertical lists grow downward, so the step is subtracted.
					p.y               = (int) ( mPlaceHolderPos.y + mFirstCellOffset.y - ( mCellSize.y + mGap ) * kvp.Key );
					p.z               = mPlaceHolderPos.z;
					t.localPosition   = p;
				}
				
				mPlaceholder.width    = Mathf.CeilToInt( mCellSize.x );
				mPlaceholder.height   = Mathf.CeilToInt( Math.Max( ( mCellSize.y + mGap ) * mCellMax - mGap, mPanel.baseClipRegion.w - mPanel.clipSoftness.y * 2f ) );
			}
			
		}
		else
		{
			if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				// The length starts as every gap plus the template width for each row without a
				// live cell; each live row then adds its measured width.
				float width         = ( mCellMax - 1 ) * mGap + ( mCellMax - mIndex2Cell.Count ) * mCellSize.x;
				Vector3 localPos    = new Vector3( 0f, mPlaceHolderPos.y, mPlaceHolderPos.z );
				Transform prevT     = null;
				
				foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
				{
					GameObject go = kvp.Value;
					Transform t = go.transform;
					
					// The first live row is placed by the fixed step from its index; each later
					// one goes right after the previous row's measured width plus the gap.
					if ( prevT == null )
					{
						localPos.x = (int) ( mPlaceHolderPos.x + mFirstCellOffset.x + ( mCellSize.x + mGap ) * kvp.Key );
					}
					else
					{
						float w = NGUIMath.CalculateRelativeWidgetBounds( prevT, false ).size.x;
						localPos.x += mGap + w;
						width += w;
					}
					
					t.localPosition = localPos;
					prevT = t;
				}
				
				// The last live row's width is added here because each loop pass measures only the
				// row before it.
				width += NGUIMath.CalculateRelativeWidgetBounds( prevT, false ).size.x;
				
				mPlaceholder.width    = Mathf.CeilToInt( Math.Max( width, mPanel.baseClipRegion.z - mPanel.clipSoftness.x * 2f ) );
				mPlaceholder.height   = Mathf.CeilToInt( mCellSize.y );
			}
			else
			{
				float height         = ( mCellMax - 1 ) * mGap + ( mCellMax - mIndex2Cell.Count ) * mCellSize.y;
				Vector3 localPos    = new Vector3( mPlaceHolderPos.x, 0f, mPlaceHolderPos.z );
				Transform prevT     = null;
				
				foreach( KeyValuePair<int, GameObject> kvp in mIndex2Cell )
				{
					GameObject go = kvp.Value;
					Transform t = go.transform;
					
					if ( prevT == null )
					{
						localPos.y = (int) ( mPlaceHolderPos.y + mFirstCellOffset.y - ( mCellSize.y + mGap ) * kvp.Key );
					}
					else
					{
						float h = NGUIMath.CalculateRelativeWidgetBounds( prevT, false ).size.y;
						localPos.y -= mGap + h;
						height += h;
					}
					
					t.localPosition = localPos;
					prevT = t;
				}
				
				height += NGUIMath.CalculateRelativeWidgetBounds( prevT, false ).size.y;
				
				mPlaceholder.width    = Mathf.CeilToInt( mCellSize.x );
				mPlaceholder.height   = Mathf.CeilToInt( Math.Max( height, mPanel.baseClipRegion.w - mPanel.clipSoftness.y * 2f ) );
			}
		}
		
		// Makes the scroll view recompute its bounds from the resized placeholder.
		mScrollView.InvalidateBounds();
	}
	
	/// <summary>
	/// The caller still has to parent and activate the cell through ShowCell.
	/// </summary>
	private GameObject MakeCell()
	{
		GameObject go;

		if ( mCellObjCache.Count > 0 )
		{
			go = mCellObjCache.First.Value;
			mCellObjCache.RemoveFirst();
			return go;
		}

		go = Instantiate(mCell) as GameObject;

		return go;
	}
	
	/// <summary>
	/// Marks the list as moving so Update runs Rerange every frame during the drag.
	/// </summary>
	private void OnDragStart()
	{
		mIsMoving = true;
		mDraggingCell = GetDraggingCell();
	}
	
	/// <summary>
	/// One last pass once motion stops; then the protected cell is released so later passes may
	/// recycle it.
	/// </summary>
	private void OnMovingStopped()
	{
		Rerange();
		mIsMoving = false;
		mDraggingCell = null;
	}
	
	private void Update()
	{
		if ( mMoveToIndex >= 0 || mIsMoving || mNeedUpdate || mNeedRefill )
		{
			// Runs first so the live set and placeholder length are current before DoMoveTo reads
			// them; the second Rerange then shows the rows at the new scroll position.
			Rerange();
		}
		
		if ( mMoveToIndex >= 0 )
		{
			DoMoveTo();
			Rerange();
		}
	}
	
	/// <summary>
	/// Divides the distance from the content start to each visible edge by the row stride,
	/// truncated to int, so fixed steps are assumed even in variable mode. E.g. stride 110, content
	/// starting 200 before a 400-wide view: begin 199 / 110 = 1, end 599 / 110 = 5. Subtracting 1
	/// keeps an edge landing exactly on a boundary, such as 220, from pulling in the next row.
	/// </summary>
	private void CalVisibleRange( out int indexBegin, out int indexEnd )
	{
		Vector4 clipRange       = mPanel.finalClipRegion;
		
		if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			Vector2 boundMin    = mScrollView.bounds.min;
			float panelW        = clipRange.z * 0.5f;
			
			indexBegin          = (int)( clipRange.x - panelW - boundMin.x - 1f ) / (int)( mCellSize.x + mGap );
			indexEnd            = (int)( clipRange.x + panelW - boundMin.x - 1f ) / (int)( mCellSize.x + mGap );
		}
		else
		{
			Vector2 boundMax    = mScrollView.bounds.max;
			float panelH        = clipRange.w * 0.5f;
			
			indexBegin          = (int)( boundMax.y - ( clipRange.y + panelH ) - 1f ) / (int)( mCellSize.y + mGap );
			indexEnd            = (int)( boundMax.y - ( clipRange.y - panelH ) - 1f ) / (int)( mCellSize.y + mGap );
		}
		
		// Results are clamped into 0 .. mCellMax - 1.
		if ( indexBegin < 0 )
		{
			indexBegin = 0;
		}
		
		if ( indexBegin >= mCellMax )
		{
			indexBegin = mCellMax - 1;
		}
		
		if ( indexEnd >= mCellMax )
		{
			indexEnd = mCellMax - 1;
		}
		
		if ( indexEnd < 0 )
		{
			indexEnd = 0;
		}
	}
	
	/// <summary>
	/// Walks up from the pressed object to its ancestor that is a direct child of the panel, which
	/// is the whole cell; returns null if nothing is pressed or the press is outside the panel.
	/// </summary>
	private GameObject GetDraggingCell()
	{
		if ( UICamera.currentTouch == null || UICamera.currentTouch.pressed == null )
		{
			return null;
		}
		
		Transform t = UICamera.currentTouch.pressed.transform;
		Transform target = t.parent;
		
		while ( target != null )
		{
			if ( target == mPanelTransform )
			{
				return t.gameObject;
			}
			
			t = target;
			target = t.parent;
		}

		return null;
	}

	private void ShowCell( GameObject cell )
	{
		// Setting the parent keeps the world scale and so changes the local scale; the scale read
		// here is restored, and the position is zeroed for RangeCells to set later.
		Vector3 origalScale = cell.transform.localScale;
		cell.transform.parent = mPanelTransform;
		cell.transform.localScale = origalScale;
		cell.transform.localPosition = Vector3.zero;
		cell.SetActive(true);
	}
}
