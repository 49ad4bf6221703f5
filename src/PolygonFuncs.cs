/*
 * Static 2D geometry over polygons given as vertex arrays, with an implicit closing edge from the
 * last vertex back to the first. It provides a ray-casting point-in-polygon test, point-to-outline
 * distance, and crossing tests for segments and polygons built from a strict segment test.
 */
using UnityEngine;

public class PolygonFuncs
{
	
	// Ray-Casting 算法描述:
    // 1.设p为目标点,过p做一条射线
    // 2.初始化交点数 count = 0
    // 3.对所有边界线段重复下面的操作
    //	 (1)若p在线段两个端点的y坐标的区间外，则射线与边界没有交点，
    //		反之才有，此时转入操作(2)
    //	 (2)求出射线与线段的交点
    //	 (3)若交点的y坐标与p的y坐标重合转入(4)，否则转入(5)
    //	 (4)若交点在p的右侧，则count加1，否则，不加
    //	 (5)若交点在p的右侧，则count加1，否则，不加
    // 4.若count为偶数，则p在多边形外，否则在多边形内
    public static bool IsInPolyGon(Vector2 pt,Vector2[] ptLines)
    {
		// Fewer than three vertices never count as inside. Example: for the square
		// (0,0),(2,0),(2,2),(0,2) and the point (1,1), only the edge at x = 2 crosses to the
		// right, so count is 1, which is odd, and the point is inside.
		if (ptLines.Length < 3)
			return false;
		
		int count=0;
		for (int i=0;i<ptLines.Length;i++)
		{
			if (IsCrossLine(pt,ptLines,i))
				count++;
		}
		
		if ((count&1)==0)
			return false;
		
		return true;
    }
	
	/// <summary>
	/// Tests whether a ray from pt toward +x crosses the edge from nIndex to nIndex+1; horizontal
	/// edges never count.
	/// </summary>
	public static bool IsCrossLine(Vector2 pt,Vector2[] ptLines,int nIndex)
	{
		Vector2 ptLine1 = ptLines[nIndex];
		Vector2 ptLine2 = ptLines[(nIndex+1)%ptLines.Length];
		
		if (ptLine1.x<pt.x && ptLine2.x<pt.x)
			return false;
		
		if (ptLine1.y<pt.y  && ptLine2.y<pt.y)
			return false;
		
		if (ptLine1.y>pt.y  && ptLine2.y>pt.y)
			return false;
		
		if (ptLine1.y == ptLine2.y)
			return false;
		
		// When the ray passes through the edge's start vertex, this walks back to the nearest
		// earlier vertex off the ray's y. If that vertex and the edge's end lie on opposite sides,
		// this edge is skipped and the previous edge counts the vertex once; a peak is counted by
		// both edges, which leaves parity unchanged.
		if (pt.y == ptLine1.y)
		{
			Vector2 vLine0 = Vector3.zero;
			bool bFound = false;
			for (int i=1;i<ptLines.Length;i++)
			{
				vLine0 = ptLines[(nIndex+ptLines.Length-i)%ptLines.Length];
				if (vLine0.y != pt.y)
				{
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				return false;
			}
			
			if ((vLine0.y < pt.y && ptLine2.y > pt.y)||(vLine0.y > pt.y && ptLine2.y < pt.y))
				return false;
		}
		
		// This is the edge's x at pt.y; a crossing counts only when it lies strictly right of pt.
		float m = (ptLine2.x-ptLine1.x)/(ptLine2.y-ptLine1.y);
		float result = (pt.y-ptLine1.y)*m + ptLine1.x;
		if (result <= pt.x)
			return false;
		
		return true;
	}
	
	private static float squaredDistance(Vector2 p, Vector2 q)
	{
		return (p.x-q.x)*(p.x-q.x)+(p.y-q.y)*(p.y-q.y);
	}
	
	private static float dot(Vector2 p, Vector2 q, Vector2 o)
	{
		return (p.x-o.x)*(q.x-o.x)+(p.y-o.y)*(q.y-o.y);
	}
	
	private static float cross(Vector2 p, Vector2 q, Vector2 o)
	{
		return (p.x-o.x) * (q.y-o.y) - (q.x-o.x) * (p.y-o.y);
	}
	
	private static float squaredDistanceToSegment(Vector2 o, Vector2 p, Vector2 q)
	{
		float m = squaredDistance(o, p);
		float n = squaredDistance(o, q);
		if (n < m)
			m = n;
		// dot(o, q, p) < 0 means o projects before p, and the other test means it projects past q;
		// either way, the nearest endpoint gives the distance. Otherwise the distance is the
		// height, twice the triangle area divided by the base length.
		if (dot(o, q, p) < 0 || dot(o, p, q) < 0)
			return m;
		float h = Mathf.Abs(cross(o, p, q));
		n = h / Mathf.Sqrt(squaredDistance(p, q));
		n *= n;
		if (n < m)
			m = n;
		return m;
	}
	
	public static float Distance2Polygon(Vector2 pt,Vector2[] ptLines)
	{
		// Squared-distance starting value; an empty array returns its root, about 31622.8.
		float m = 1000000000;
		
		for (int i=0;i<ptLines.Length;i++)
		{
			float n;
			if (i != ptLines.Length-1)
			{
				n = squaredDistanceToSegment(pt, ptLines[i], ptLines[i+1]);
			}
			else
			{
				n = squaredDistanceToSegment(pt, ptLines[i], ptLines[0]);
			}
			if (n < m)
				m = n;
		}
		return Mathf.Sqrt(m);
	}
	
	
	//线段相交
	public static bool IsSegmentCross(Vector2 pt1_s,Vector2 pt1_e,Vector2 pt2_s,Vector2 pt2_e)
	{
		Vector2 p1 = pt1_e-pt1_s;
		Vector2 p2 = pt2_e-pt2_s;
		Vector2 p3 = pt2_s-pt1_s;
		Vector2 p3_ = pt2_e-pt1_s;
		
		Vector2 q3 = pt1_s-pt2_s;
		Vector2 q3_ = pt1_e-pt2_s;
		
		// The two-argument dot returns the 2D cross product, so each product is negative only when
		// one segment's endpoints lie strictly on opposite sides of the other's line; touching or
		// collinear segments return false. Example: (0,0)-(2,2) and (0,2)-(2,0) give 4 × -4 and -4
		// × 4, so the result is true.
		if (dot(p1,p3)*dot(p1,p3_)<0 && dot(p2,q3)*dot(p2,q3_)<0)
		{
			return true;
		}
		return false;
	}
	
	//线段与多边形相交
	public static bool IsSegmentCrossPolygon(Vector2 pt_s,Vector2 pt_e,Vector2[] ptLines)
	{
		for (int i=0;i<ptLines.Length;i++)
		{
			if (IsSegmentCross(pt_s,pt_e,ptLines[i],ptLines[(i+1)%ptLines.Length]))
			{
				return true;
			}
		}
		return false;
	}

	//多边形相交
	public static bool IsPolygonCrossPolygon(Vector2[] ptLines1,Vector2[] ptLines2)
	{
		// Only edge crossings count, so a polygon lying wholly inside the other returns false.
		for (int i=0;i<ptLines1.Length;i++)
		{
			if (IsSegmentCrossPolygon(ptLines1[i],ptLines1[(i+1)%ptLines1.Length],ptLines2))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Computes x1*y2 - x2*y1, the z component of the 2D cross product.
	/// </summary>
	private static float dot(Vector2 vec1,Vector2 vec2)
	{
		return vec1.x * vec2.y - vec2.x * vec1.y;
	}
}
