/*
 * Manages an ordered list of cell objects inside a child scroll panel; cells are cloned from a
 * hidden template and recycled through a bounded cache. Callers get a cell from MakeCell and
 * insert it with AddLast, AddFirst, AddBefore or AddAfter, which parent it under the panel at the
 * origin. They then call ReRange or Sort to lay out every cell in list order from the template's
 * position. Spacing comes from one shared cell size or, when fixedCellSize is off, from per-cell
 * sizes registered with SetCellSize. MoveTo turns a cell index into a drag amount that centres
 * that cell in the clip region.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// use <see cref="UIPanel"/> and <see cref="UIScrollView"/> implemented this.
/// </summary>
public class UIScrollPanel : MonoBehaviour
{
    /// <summary>
    /// A result of zero or less keeps cell1 ahead of cell2, so equal cells keep their current
    /// order.
    /// </summary>
    public delegate int CellCMP(GameObject cell1, GameObject cell2);
    
    private UIScrollView mScrollView;
    private Transform mPanelTransform;
    private UIPanel mPanel;

    //has preinstalled cell which has to be isolate to avoid destroy and instate all the time.
    private GameObject mCell;

    public bool addTestCell = false;

    [SerializeField]
    private int mGap = 10;

    [SerializeField]
    private Vector2 cellSize = new Vector2( 100, 100 );

    private int mCacheCapcity = 20;
    private readonly List<GameObject> mCellCache = new List<GameObject>();
    /// <summary>
    /// Cells in display order; ReRange positions them in this order.
    /// </summary>
    private readonly LinkedList<GameObject> mAllCells = new LinkedList<GameObject>();
    /// <summary>
    /// Per-cell sizes used when fixedCellSize is false; every listed cell then needs an entry, or
    /// the lookups in ReRange and MoveTo throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<GameObject, Vector2> cell2Size = new Dictionary<GameObject, Vector2>();

    public int addTestCellNum = 5;
    public bool fixedCellSize = true;

    public void SetCellSize(GameObject cell, Vector2 size)
    {
        if (!cell2Size.ContainsKey(cell))
        {
            cell2Size.Add(cell, size);
        }
        else
        {
            cell2Size[cell] = size;
        }
    }

    public LinkedList<GameObject> ListCell {
        get
        {
            return mAllCells;
        }
    }
    
	void Awake ()
	{
        // Expects a child named panel holding the UIPanel and UIScrollView, and under it a
        // template named cell or m_cell.
        mPanelTransform = transform.Find("panel");
        mPanel = mPanelTransform.GetComponent<UIPanel>();

        // do not destroy this early.
        Transform cell = mPanelTransform.Find("cell");
        if (cell == null)
        {
            cell = mPanelTransform.Find("m_cell");
        }
        mCell = cell.gameObject;
        mCell.SetActive(false);

        mScrollView = mPanelTransform.GetComponent<UIScrollView>();

        //init momentumAmount in script as default value (3000) was too fast for the usual item count
        mScrollView.momentumAmount = 200;
    }

    public UIPanel Panel
    {
        get { return mPanel; }
    }

    public UIScrollView ScrollView
    {
        get { return mScrollView; }
    }

    public void SetGap(int gap)
    {
        mGap = gap;
    }

    public void SetCacheCapacity( int capacity )
    {
        // Negative capacities are ignored; shrinking destroys cached cells from the end until the
        // count fits.
        if ( capacity < 0 ) return;
        if ( mCacheCapcity == capacity ) return;
        mCacheCapcity = capacity;

        // 超出则清空
        while(mCellCache.Count > mCacheCapcity)
        {
            GameObject cell = mCellCache[mCellCache.Count - 1];
            mCellCache.RemoveAt( mCellCache.Count - 1 );
            NGUITools.Destroy( cell );
        }
    }

    public void ClearCache()
    {
        for ( int i = 0, count = mCellCache.Count; i < count; ++i )
        {
            GameObject cell = mCellCache[i];
            NGUITools.Destroy( cell );
        }
        mCellCache.Clear();
    }

    public void FillCache()
    {
        while ( mCellCache.Count < mCacheCapcity )
        {
            // The template is active only during Instantiate, so the clone copies an active state,
            // and the template itself stays hidden.
            mCell.SetActive( true );
            GameObject go = Instantiate( mCell ) as GameObject;
            mCell.SetActive( false );
            mCellCache.Add( go );
            go.SetActive( false );
        }
    }

    public void AddToCache( GameObject go )
    {
        // Cached cells are moved back to the template's position and hidden; once the cache is
        // full, extra cells are destroyed.
        if ( mCellCache.Count < mCacheCapcity )
        {
            go.transform.localPosition = mCell.transform.localPosition;
            mCellCache.Add( go );
            go.SetActive( false );
        }
        else
        {
            NGUITools.Destroy( go );
        }
    }

    public GameObject Cell
    {
        get { return mCell; }
    }

    public void SetCellSize(float w, float h)
    {
        cellSize.Set(w, h);
    }

    /// <summary>
    /// 填充Cell.
    /// 优先填充Cache.
    /// </summary>
    /// <returns></returns>
    public GameObject MakeCell()
    {
        // The cache works as a stack and hands out the most recently stored cell first.
        if ( mCellCache.Count > 0 )
        {
            GameObject cell = mCellCache[mCellCache.Count - 1];
            mCellCache.RemoveAt( mCellCache.Count - 1 );
            cell.SetActive( true );
            return cell;
        }
        mCell.SetActive( true );
        GameObject go = Instantiate( mCell ) as GameObject;
        mCell.SetActive( false );
        return go;
    }

    public void RemoveCell( GameObject cell, bool destroy = true )
    {
        // Only cells in the list are handled: the cell is unparented, then with destroy set it
        // goes to the cache (or is destroyed when the cache is full); otherwise it is only hidden.
        if(mAllCells.Remove(cell))
        {
            cell.transform.parent = null;
            if ( destroy ) AddToCache( cell );
            else cell.SetActive( false );
        }
    }

    public void AddCell( GameObject cell )
    {
        AddLast( cell );
    }

    public void AddLast(GameObject cell)
    {
        mAllCells.AddLast(cell);
        ShowCell( cell );
    }

    public void AddFirst(GameObject cell)
    {
        mAllCells.AddFirst(cell);
        ShowCell(cell);
    }

    public bool AddBefore(GameObject pos, GameObject cell)
    {
        // Find matches the first node holding pos; false means pos is not in the list and nothing
        // was added.
        LinkedListNode<GameObject> posNode = mAllCells.Find(pos);
        if( posNode == null)
        {
            return false;
        }
        mAllCells.AddBefore(posNode, cell);
        ShowCell(cell);
        return true;
    }

    public bool AddAfter(GameObject pos, GameObject cell)
    {
        LinkedListNode<GameObject> posNode = mAllCells.Find(pos);
        if (posNode == null)
        {
            return false;
        }
        mAllCells.AddAfter(posNode, cell);
        ShowCell(cell);
        return true;
    }

    public void Clear()
    {
        // Cells are cached from the last one back, and the per-cell sizes are cleared along with
        // the list.
        while ( mAllCells.Last != null)
        {
            var lastCell = mAllCells.Last.Value;
            AddToCache(lastCell);
            mAllCells.RemoveLast();
        }

        mAllCells.Clear();
        cell2Size.Clear();
    }

    private void ShowCell( GameObject cell )
    {
        // Reparenting keeps the world transform, so the local scale is saved and restored; the
        // cell stays at the origin until ReRange places it.
        Vector3 ls = cell.transform.localScale;
        cell.transform.parent = mPanelTransform;
        cell.transform.localScale = ls;
        cell.transform.localPosition = Vector3.zero;
        cell.SetActive( true );
    }

    public void Sort( CellCMP cmp )
    {
        if (cmp != null)
        {
            MergeSort( mAllCells, cmp );
        }
       
        // Layout runs even without a comparer, so Sort(null) only re-lays out the cells.
        ReRange();
    }
    
    public void ReRange()
    {
        if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
        {
            // Horizontal lists grow rightward and vertical lists downward, each step truncated to
            // whole units, e.g. cell width 100 and gap 10 put cells at x, x+110, x+220.
            Vector3 curPos = mCell.transform.localPosition;
            foreach (var cell in mAllCells)
            {
                Transform tf = cell.transform;
                tf.localPosition = curPos;
                if (fixedCellSize)
                {
                    curPos.x += (int)(cellSize.x + mGap);
                }
                else
                {
                    curPos.x += (int)(cell2Size[cell].x + mGap);
                }
            }
        }
        else
        {
            Vector3 curPos = mCell.transform.localPosition;
            foreach (var cell in mAllCells)
            {
                Transform tf = cell.transform;
                tf.localPosition = curPos;
                if (fixedCellSize)
                {
                    curPos.y -= (int)(cellSize.y + mGap);
                }
                else
                {
                    curPos.y -= (int)(cell2Size[cell].y + mGap);
                }
            }
        }

        mScrollView.ResetPosition();
    }

	public void MoveTo(int index)
	{
		if (index < 0) {
			index = 0;
		}
		// The index is clamped into the list; with an empty list it ends at −1.
		if (index >= mAllCells.Count)
		{
			index = mAllCells.Count - 1;
		}
		
		//clip region min max
		Vector4 clipRegion = mPanel.finalClipRegion;

		float dragAmount = 0;
		if (mScrollView.movement == UIScrollView.Movement.Horizontal)
		{
			if(fixedCellSize)
			{
				// The drag amount is the scroll needed to centre the cell, divided by the total
				// scrollable length, e.g. ten cells of 100 with gap 10 and a 300 view give a total
				// of 1090; index 5 puts the end position at 750, so the drag is (750 − 300) /
				// (1090 − 300) ≈ 0.57.
				float totalWidth = mAllCells.Count * (cellSize.x + mGap) - mGap;
				
				float endPosition = index * (cellSize.x + mGap) + cellSize.x / 2  + clipRegion.z / 2;
				
				// A cell whose centre lies within the first half view needs no scroll, and
				// dragAmount stays 0.
				if (endPosition > clipRegion.z)
				{
					dragAmount = (endPosition - clipRegion.z) / (totalWidth - clipRegion.z);
				}
			}
			else
			{
				// With per-cell sizes, the total is all widths plus n−1 gaps, and the target is
				// the widths before index plus half of its own width, index gaps and half the
				// view.
				float totalWidth = (mAllCells.Count - 1) * mGap;
				float cellWidth = 0;
				float curWidth = index * mGap + clipRegion.z / 2;
				int i = 0;
				foreach(var cell in mAllCells)
				{
					if (i == index)
					{
						curWidth += cellWidth;
						curWidth += cell2Size[cell].x / 2;
					}
					cellWidth += cell2Size[cell].x;
					++i;
				}
				totalWidth += cellWidth;
				if (curWidth > clipRegion.z)
				{
					dragAmount = (curWidth - clipRegion.z) / (totalWidth - clipRegion.z);
				}
			}
		}
		else
		{
			if(fixedCellSize)
			{
				float totalHeight = mAllCells.Count * (cellSize.y + mGap) - mGap;
				
				float endPosition = index * (cellSize.y + mGap) + cellSize.y / 2  + clipRegion.w / 2;
				
				if (endPosition > clipRegion.w)
				{
					dragAmount = (endPosition - clipRegion.w) / (totalHeight - clipRegion.w);
				}
			}
			else
			{
				float totalHeight = (mAllCells.Count - 1) * mGap;
				float cellHeight = 0;
				float curHeight = index * mGap + clipRegion.w / 2;
				int i = 0;
				foreach(var cell in mAllCells)
				{
					if (i == index)
					{
						curHeight += cellHeight;
						curHeight += cell2Size[cell].y / 2;
					}
					cellHeight += cell2Size[cell].y;
					++i;
				}
				totalHeight += cellHeight;
				if (curHeight > clipRegion.w)
				{
					dragAmount = (curHeight - clipRegion.w) / (totalHeight - clipRegion.w);
				}
			}
		}
		mScrollView.SetDragAmount(dragAmount, dragAmount, false);
	}
    
    /// <summary>
    /// Bottom-up merge sort done in place on the linked list. Each pass merges neighbouring runs of
    /// listsize nodes by unlinking the chosen node and reinserting it after the last placed one.
    /// listsize doubles until a pass performs just one merge. Taking the left run on ties keeps the
    /// sort stable, e.g. 3,1,2 becomes 1,3,2 after the first pass and 1,2,3 after the second, which
    /// has one merge and ends.
    /// </summary>
    private static void MergeSort( LinkedList<GameObject> list, CellCMP cmp )
    {
        if (list == null || list.Count <= 1) return;

        LinkedListNode<GameObject> i;
        LinkedListNode<GameObject> j;
        LinkedListNode<GameObject> h;
        LinkedListNode<GameObject> tmp;
        int col = 0;
        int listsize = 1;
        int numsize;
        int lsize;
        int rsize;

        while( true )
        {
            i = list.First;
            col = 0;
            h = null;

            while ( i != null )
            {
                col++;
                j = i;
                numsize = 0;
                // Counts the left run, leaving j at the start of the right run, or null at the end
                // of the list.
                for(int kk = 0; kk < listsize && j != null; j = j.Next, ++kk)
                {
                    numsize++;
                }
                lsize = numsize;
                rsize = listsize;
                

                while ( lsize > 0 || (rsize > 0 && j != null) )
                {
                    if (lsize == 0)
                    {
                        tmp = j;
                        j = j.Next;
                        rsize--;
                    }
                    else if (rsize == 0 || j == null)
                    {
                        tmp = i;
                        i = i.Next;
                        lsize--;
                    }
                    else
                    {
                        int cmpResult = cmp(i.Value, j.Value);
                        if (cmpResult <= 0)
                        {
                            tmp = i;
                            i = i.Next;
                            lsize--;
                        }
                        else
                        {
                            tmp = j;
                            j = j.Next;
                            rsize--;
                        }
                    }
                    // The run pointer was advanced past tmp before this removal, because a removed
                    // LinkedListNode no longer links to its neighbours.
                    list.Remove(tmp);
                    if(h == null)
                    {
                        list.AddFirst(tmp);
                    }
                    else
                    {
                        list.AddAfter(h, tmp);
                    }
                    h = tmp;
                }
                i = j;
            }
            // A single merge in a pass means the whole list formed one run and is sorted.
            if ( col <= 1 ) return;
            listsize *= 2;
        }
    }
}
