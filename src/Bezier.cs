/*
 * Builds a piecewise cubic Bézier path through points added one at a time, and plays it back as a
 * sequence of timed camera keys. AddPoint appends a Point. autoGenControl then derives control
 * handles for the points near the tail, and updateSegment grows the Segment list to one per
 * consecutive pair and resamples the affected segments into polylines. AllPoints joins those
 * polylines into one cached list. After BindBezier, Walker turns each polyline vertex into a
 * KeyData with interpolated camera values and an arrival time, and Update interpolates between the
 * two keys around the elapsed time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bezier
{
	/// <summary>
	/// Set by AddPoint and Clear and reset by AllPoints. It is the only trigger for rebuilding the
	/// joined point cache, so edits made directly to a Point do not refresh it.
	/// </summary>
	private bool m_bChanged = false;
	private readonly LinkedList<Point> m_listBezierPoint = new LinkedList<Point>();
	private readonly LinkedList<Segment> m_listSegment = new LinkedList<Segment>();
	
	/// <summary>
	/// Cache of all segment polylines joined end to end; AllPoints returns this same instance.
	/// </summary>
	private LinkedList<Vector3> m_listAllPoints = new LinkedList<Vector3>();

	/// <summary>
	/// Handles are regenerated before segments are rebuilt because updateSegment reads them. Both
	/// passes touch only the tail of the path, except when the path closes on itself.
	/// </summary>
	public Point AddPoint(Vector3 vPos)
	{
		m_bChanged = true;
		Point point = new Point();
		point.Pos = vPos;
		// keyData.vPos starts equal to Pos, but later changes to Pos, such as the closing snap in
		// autoGenControl, are not copied into it.
		point.keyData.vPos = vPos;
		m_listBezierPoint.AddLast(point);
		autoGenControl(false);
		updateSegment(false);
		return point;
	}

	/// <summary>
	/// Points each point's camera at the next point with a unit vector. Does nothing with fewer
	/// than two points.
	/// </summary>
	public void AutoGenDir()
	{
		if (m_listBezierPoint.Count < 2)
			return;
		LinkedListNode<Point> it = m_listBezierPoint.First;
		Point pPoint = null;
		Point pNextPoint = null;
		for (; it.Next != null; it = it.Next)
		{
			pPoint = it.Value;
			pNextPoint = it.Next.Value;
			pPoint.keyData.vCameraDir = (pNextPoint.keyData.vPos - pPoint.keyData.vPos).normalized;
		}
		// After the loop pPoint and pNextPoint hold the last pair, so the last point reuses the
		// direction of the final segment.
		if (pPoint != null && pNextPoint != null)
			pNextPoint.keyData.vCameraDir = pPoint.keyData.vCameraDir;
	}

	public void Clear()
	{
		m_bChanged = true;
		m_listBezierPoint.Clear();
		m_listSegment.Clear();
		m_listAllPoints.Clear();
	}

	public int GetPointNum()
	{
		return m_listBezierPoint.Count;
	}

	public int GetSegmentNum()
	{
		return m_listSegment.Count;
	}

	/// <summary>
	/// An interior point's handles lie on a line parallel to next minus previous, each at one third
	/// of the distance to the neighbour on that side. For points (0,0,0), (3,0,0), (6,0,0) the
	/// middle point gets handles (2,0,0) and (4,0,0). Handle 0 is the incoming handle and handle 1
	/// the outgoing one, as updateSegment uses them.
	/// </summary>
	private void autoGenControl(bool bAll = false)
	{
		int nPointNum = m_listBezierPoint.Count;
		if (nPointNum <= 1)
			return;
		Vector3 vPrev, vNext, vCur, vDir;
		// By default only the second-to-last point is recomputed; the clamp keeps the start at 1
		// or above so i - 1 stays valid. With 4 points nStart is 2; with 2 points it becomes 1 and
		// the loop runs zero times.
		int nStart = nPointNum - 2;
		Utils.Clamp<int>(ref nStart, 1, nPointNum - 1);
		if (bAll)
			nStart = 1;
		float fPrevLen, fNextLen;
		for (int i = nStart; i < nPointNum - 1; ++ i)
		{
			vPrev = PointIndexOf(i - 1).Pos;
			vCur = PointIndexOf(i).Pos;
			vNext = PointIndexOf(i + 1).Pos;
			fPrevLen = (vCur - vPrev).magnitude / 3.0f;
			fNextLen = (vNext - vCur).magnitude / 3.0f;
			vDir = vNext - vPrev;
			vDir.Normalize();
			Point pPoint = PointIndexOf(i);
			pPoint.SetControlPos(pPoint.Pos - vDir * fPrevLen, 0, false);
			pPoint.SetControlPos(pPoint.Pos + vDir * fNextLen, 1, false);
		}
		// The path counts as closed when its first and last points lie within 0.01. The first
		// point then takes handles from the second-to-last and second points, and the last point
		// is snapped onto it. The last point's incoming handle copies the first's, and its
		// outgoing handle is the mirror, so the curve stays smooth across the join. The end-point
		// handling below is skipped.
		if (nPointNum > 2 && (PointIndexOf(0).Pos - PointIndexOf(nPointNum - 1).Pos).magnitude < 0.01f)
		{
			vPrev = PointIndexOf(nPointNum - 2).Pos;
			vCur = PointIndexOf(0).Pos;
			vNext = PointIndexOf(1).Pos;
			fPrevLen = (vCur - vPrev).magnitude / 3.0f;
			fNextLen = (vNext - vCur).magnitude / 3.0f;
			vDir = vNext - vPrev;
			vDir.Normalize();
			Point pFirst = PointIndexOf(0);
			pFirst.SetControlPos(pFirst.Pos - vDir * fPrevLen, 0, false);
			pFirst.SetControlPos(pFirst.Pos + vDir * fNextLen, 1, false);
			PointIndexOf(nPointNum - 1).Pos = PointIndexOf(0).Pos;
			PointIndexOf(nPointNum - 1).SetControlPos(pFirst.GetControlPos(0), 0, true);
			return;
		}
		// The first point's handles are set only while there are at most three points (or with
		// bAll). They aim from the first point toward the second point's incoming handle, or
		// toward the second point itself when there are two, at a third of that distance.
		if (nPointNum <= 3 || bAll)
		{
			vPrev = PointIndexOf(0).Pos;
			vNext = PointIndexOf(1).GetControlPos(0);
			if (nPointNum == 2)
				vNext = PointIndexOf(1).Pos;
			fPrevLen = (vNext - vPrev).magnitude / 3.0f;
			vDir = vNext - vPrev;
			vDir.Normalize();
			PointIndexOf(0).SetControlPos(vPrev - vDir * fPrevLen, 0, true);
		}
		// The last point's incoming handle sits a third of the way back toward the previous
		// point's outgoing handle. For points (0,0,0) and (3,0,0) the first point's handles become
		// (-1,0,0) and (1,0,0), and the last point's incoming handle becomes about (2.33,0,0).
		vPrev = PointIndexOf(nPointNum - 2).GetControlPos(1);
		vNext = PointIndexOf(nPointNum - 1).Pos;
		fPrevLen = (vNext - vPrev).magnitude / 3.0f;
		vDir = vNext - vPrev;
		vDir.Normalize();
		PointIndexOf(nPointNum - 1).SetControlPos(vNext - vDir * fPrevLen, 0, true);
	}

	/// <summary>
	/// Walks from the head on every call, so the cost grows with idx. Returns null when idx is
	/// negative or not below the count.
	/// </summary>
	public Point PointIndexOf(int idx)
	{
		int nIndex = 0;
		foreach (Point point in m_listBezierPoint)
		{
			if (nIndex == idx)
				return point;
			nIndex++;
		}
		return null;
	}

	/// <summary>
	/// Same linear walk as PointIndexOf, over the segments.
	/// </summary>
	public Segment SegmentIndexOf(int idx)
	{
		int nIndex = 0;
		foreach (Segment segment in m_listSegment)
		{
			if (nIndex == idx)
				return segment;
			nIndex++;
		}
		return null;
	}

	/// <summary>
	/// Appends segments until there is one per consecutive point pair; existing segments are never
	/// removed. Then it rebuilds the last two, because a new point changes the outgoing handle of
	/// the point before it. Segment i runs from point i with its outgoing handle to point i+1 with
	/// its incoming handle.
	/// </summary>
	private void updateSegment(bool bAll = false)
	{
		int nPointNum = m_listBezierPoint.Count;
		if (nPointNum < 2)
			return;
		int nSegmentNum = m_listSegment.Count;
		for (int i = 0; i < nPointNum - nSegmentNum - 1; ++ i)
		{
			Segment segment = new Segment();
			m_listSegment.AddLast(segment);
		}
		nSegmentNum = m_listSegment.Count;
		int nStart = nSegmentNum - 2;
		// With a single segment the start is -1 and clamps to 0. A closed path rebuilds every
		// segment, because the first point's handles moved.
		Utils.Clamp<int>(ref nStart, 0, nSegmentNum - 1);
		if (bAll || nPointNum > 2 && (PointIndexOf(0).Pos - PointIndexOf(nPointNum - 1).Pos).magnitude < 0.01f)
			nStart = 0;
		for (int i = nStart; i < nSegmentNum; ++ i)
		{
			Point pPoint = PointIndexOf(i);
			Point pNextPoint = PointIndexOf(i + 1);
			if (!SegmentIndexOf(i).Create(pPoint.Pos, pNextPoint.Pos, pPoint.GetControlPos(1), pNextPoint.GetControlPos(0), false))
				return;
		}
	}

	/// <summary>
	/// Skips each segment's first vertex because it equals the previous segment's last one; the
	/// very first vertex is added once up front. Needs at least one segment, since it reads
	/// m_listSegment.First.
	/// </summary>
	public LinkedList<Vector3> AllPoints
	{
		get
		{
			if (m_bChanged)
			{
				m_bChanged = false;
				m_listAllPoints.Clear();
				m_listAllPoints.AddLast(m_listSegment.First.Value.Points.First.Value);
				foreach (Segment segment in m_listSegment)
				{
					int nIndex = 0;
					foreach (Vector3 vPoint in segment.Points)
					{
						if (nIndex != 0)
							m_listAllPoints.AddLast(vPoint);
						nIndex++;
					}
				}
			}
			return m_listAllPoints;
		}
	}

	/// <summary>
	/// Camera state at one spot on the path. fTime is the arrival time, counted from the path
	/// start, that Walker.updateKeyPoints writes.
	/// </summary>
	public class KeyData
	{
		public Vector3		vPos;
		public Vector3		vCameraDir;
		public Vector3		vCameraUp;
		public float 		fSpeed;
		public float 		fFov;
		public float 		fRatio; 
		public float 		fTime;
		public float        fVisualRange;
		public bool         bFixed;
	}	
	/// <summary>
	/// A path anchor with two handles. Index 0 is the incoming handle (tail control of the segment
	/// ending here) and index 1 the outgoing handle (head control of the segment starting here).
	/// </summary>
	public class Point
	{
		private readonly Vector3[] m_vControlPos = new Vector3[2];
		private KeyData m_KeyData = new KeyData();

		public Point()
		{
		}

		public KeyData keyData
		{
			get { return m_KeyData; }
			set { m_KeyData = value; }
		}

		public Vector3 Pos { get; set; }

		/// <summary>
		/// With bInline the other handle is the mirror of this one through Pos: Pos (3,0,0) and
		/// handle (2,0,0) give (4,0,0). Pos must already hold its final value, and idx must be 0 or
		/// 1.
		/// </summary>
		public void SetControlPos(Vector3 vPos, int idx, bool bInline = false)
		{
			m_vControlPos[idx] = vPos;
			int nOther = idx == 0 ? 1 : 0;
			if (bInline)
				m_vControlPos[nOther] = 2.0f * Pos - m_vControlPos[idx];
		}

		public Vector3 GetControlPos(int idx)
		{
			return m_vControlPos[idx];
		}
	}	
	/// <summary>
	/// One cubic curve between two anchors, stored with the polyline sampled from it. The polyline
	/// always begins with the start point and ends with the end point.
	/// </summary>
	public class Segment
	{
		private Vector3 m_vStart;
		private Vector3 m_vEnd;
		private Vector3 m_vControlHead;
		private Vector3 m_vControlTail;
		private readonly LinkedList<Vector3> m_listPoint = new LinkedList<Vector3>();

		public Segment ()
		{
		}

		/// <summary>
		/// Always returns true. With bStraight the polyline holds only the two end points.
		/// </summary>
		public bool Create(Vector3 vStart, Vector3 vEnd, Vector3 vControlHead, Vector3 vControlTail, bool bStraight = false)
		{
			m_listPoint.Clear();
			m_vStart = vStart;
			m_vEnd = vEnd;
			m_vControlHead = vControlHead;
			m_vControlTail = vControlTail;
			m_listPoint.AddLast(m_vStart);
			if (!bStraight)
				generatePoints();
			m_listPoint.AddLast(m_vEnd);
			return true;
		}

		private void generatePoints()
		{
			// The sample count grows with chord length, scaled by up to two through the sine of
			// the angle between the two control positions taken as vectors from the origin. It is
			// then rounded and clamped to 10..48, so a chord of 10 with parallel control vectors
			// gives 20 steps.
			float fLength = (m_vStart - m_vEnd).magnitude;
			Vector3 vHead = m_vControlHead;
			Vector3 vTail = m_vControlTail;
			vHead.Normalize();
			vTail.Normalize();
			float fDot = Vector3.Dot(vHead, vTail);
			fLength *= 1.0f + Mathf.Abs(Mathf.Sin(Mathf.Acos(fDot)));
			int nStep = (int)(fLength * 2.0f + 0.5f);
			Utils.Clamp<int>(ref nStep, 10, 48);
			// Candidates are the curve values at t = 1/nStep through (nStep-2)/nStep. Each is kept
			// only where the turn from the last kept point through it to the next sample exceeds
			// about 8 degrees (|cos| below 0.99). A full reversal, because of the absolute value,
			// also counts as straight.
			Vector3 vCur = GetValue(1.0f / nStep);
			for (int i = 1; i < nStep - 1; ++ i)
			{
				float t = (float)(i + 1) / (float)nStep;
				Vector3 vNext = GetValue(t);
				Vector3 vDirPrev = vCur - m_listPoint.Last.Value;
				Vector3 vDirNext = vNext - vCur;
				vDirPrev.Normalize();
				vDirNext.Normalize();
				// Stops at the first zero-length step, where normalising leaves a zero vector;
				// Create still appends the end point.
				if (vDirPrev.sqrMagnitude <= float.Epsilon || vDirNext.sqrMagnitude <= float.Epsilon)
					return;
				fDot = Mathf.Abs(Vector3.Dot(vDirPrev, vDirNext));
				if (fDot < 0.99f)
					m_listPoint.AddLast(vCur);
				vCur = vNext;
			}
		}

		public LinkedList<Vector3> Points
		{
			get { return m_listPoint; }
		}

		/// <summary>
		/// Cubic Bernstein form: t = 0 gives the start, t = 1 the end, and t = 0.5 gives (start +
		/// 3·head + 3·tail + end) / 8.
		/// </summary>
		public Vector3 GetValue(float t)
		{
			float fInv = 1.0f - t;
			return m_vStart * fInv * fInv * fInv + 3.0f * m_vControlHead * t * fInv * fInv + 3.0f * m_vControlTail * t * t * fInv + m_vEnd * t * t * t;
		}

		/// <summary>
		/// Length of the sampled polyline, not of the exact curve; 0 with fewer than two vertices.
		/// </summary>
		public float GetLength()
		{
			float fLength = 0.0f;
			if (m_listPoint.Count < 2)
				return fLength;
			for (LinkedListNode<Vector3> it = m_listPoint.First.Next; it != null; it = it.Next)
				fLength += (it.Value - it.Previous.Value).magnitude;
			return fLength;
		}
	}	
	/// <summary>
	/// BindBezier must succeed before Play and Update are used, since Update reads the last key's
	/// time.
	/// </summary>
	public class Walker
	{
		private Bezier	m_Bezier		= null;
		private bool	m_bIsPlaying 	= false;
		private float	m_fEllapseTime 	= 0;
		private float 	m_fSpeed		= 0.0f;
		private bool	m_bLoop			= false;
		private bool	m_bReverse		= false;
		private bool	m_bConstantSpeed= false;
		
		/// <summary>
		/// Divides every key time, so a value of 2 halves the duration.
		/// </summary>
		private float m_fPlaySpeed = 1.0f;
		private readonly KeyData m_CurKeyData = new KeyData();
		/// <summary>
		/// Keys at segment starts are the points' own KeyData objects, not copies, so the times and
		/// constant speeds written here also change those points.
		/// </summary>
		private readonly LinkedList<KeyData> m_listKeyPoints = new LinkedList<KeyData>();
		
		public KeyData CurKeyData
		{
			get { return m_CurKeyData; }
		}
		public bool IsPlaying
		{
			get {return m_bIsPlaying;}
		}
		public LinkedList<KeyData> Points
		{
			get {return m_listKeyPoints;}
		}
		
		/// <summary>
		/// Fails without changing state when the path has fewer than two points or the speed is
		/// negative. fSpeed reaches the keys only when bConstantSpeed is set; otherwise each key
		/// keeps its interpolated speed.
		/// </summary>
		public bool BindBezier(Bezier bezier, float fSpeed = 0, bool bConstantSpeed = false, bool bLoop = false, bool bReverse = false)
		{
			if (bezier.GetPointNum() < 2) // don't play with 1 point
				return false;
			if (fSpeed < 0)
				return false;
			
			m_fSpeed = fSpeed;
			m_bLoop = bLoop;
			m_bReverse = bReverse;
			m_bConstantSpeed = bConstantSpeed;
			m_Bezier = bezier;
			
			genKeyPoints();
			updateKeyPoints();
			return true;
		}
		
		public void Play(float fPlaySpeed = 1.0f)
		{
			m_bIsPlaying = true;
			m_fEllapseTime = 0.0f;
			
			float fOldPlaySpeed = m_fPlaySpeed;
			m_fPlaySpeed = fPlaySpeed;
			// Key times are divided by the play speed, so they are recomputed whenever the new or
			// previous speed is not 1.
			if (Mathf.Abs(m_fPlaySpeed - 1.0f) > float.Epsilon || Mathf.Abs(fOldPlaySpeed - 1.0f) > float.Epsilon)
				updateKeyPoints();
		}
		
		public void Stop()
		{
			m_bIsPlaying = false;
		}
		
		/// <summary>
		/// Rescales play speed and elapsed time so that playback keeps the same fraction of the
		/// path. For an old total of 10 and a new one of 12, play speed is multiplied by 10/12 and
		/// the recomputed total is 14.4. Elapsed time is then multiplied by 1.44, leaving
		/// elapsed/total unchanged.
		/// </summary>
		public void UpdateBezier()
		{
			if (m_listKeyPoints.Count == 0)
				return;
			float fOldTime = m_listKeyPoints.Last.Value.fTime;
			
			genKeyPoints();
			updateKeyPoints();
			if (m_listKeyPoints.Count == 0)
				return;
			float fNewTime = m_listKeyPoints.Last.Value.fTime;
			
			m_fPlaySpeed *= (fOldTime / fNewTime);
			updateKeyPoints();
			
			fNewTime = m_listKeyPoints.Last.Value.fTime;
			m_fEllapseTime *= fNewTime / fOldTime;
		}
		
		public void Update(float fDeltaTime)
		{
			if (!m_bIsPlaying)
				return;
			m_fEllapseTime += fDeltaTime;
			
			int nTotalKeyPoint = m_listKeyPoints.Count;
			
			float fTotalTime = m_listKeyPoints.Last.Value.fTime;
			float fEllapseTime = m_fEllapseTime;
			// Whole passes completed. Without looping the walk stops once the first pass ends;
			// with looping the time wraps, so a total of 8 and elapsed 19 give 2 passes and 3 into
			// the current one.
			int nCycleCount = (int)(fEllapseTime / fTotalTime);
			
			if (!m_bLoop && nCycleCount >= 1)
			{
				Stop();
				return;
			}
			fEllapseTime -= nCycleCount * fTotalTime;
			
			bool bBackward = m_bReverse;
			if (!m_bLoop)
			{
				if (nCycleCount % 2 == 1)
					bBackward = !m_bReverse;
				else
					bBackward = m_bReverse;
			}
			
			// Backward playback starts at the last key and measures each key's time from the end
			// as fTotalTime - fTime.
			LinkedListNode<KeyData> it = bBackward ? m_listKeyPoints.Last : m_listKeyPoints.First;
			while (it != (bBackward ? m_listKeyPoints.First : m_listKeyPoints.Last))
			{
				KeyData sCurKey = it.Value;
				KeyData sNextKey = bBackward ? it.Previous.Value : it.Next.Value;
				
				if (fEllapseTime > (bBackward ? fTotalTime - sNextKey.fTime : sNextKey.fTime))
				{
					it = bBackward ? it.Previous : it.Next;
					continue;
				}
				
				// Speed is taken to change linearly in time between the two keys, so the distance
				// is v0·t + a·t²/2 with play speed applied. With both speeds 2, play speed 1 and
				// 0.5 into the pair, the move is 1; keys 4 apart give fPerc 0.25.
				float fTimeGap = Mathf.Abs(sNextKey.fTime - sCurKey.fTime);
				float fBrokenTime = fEllapseTime - (bBackward ? fTotalTime - sCurKey.fTime : sCurKey.fTime);
				Vector3 vDirBetweenKey = sNextKey.vPos - sCurKey.vPos;
				float fStepSpeed = (sNextKey.fSpeed - sCurKey.fSpeed) / fTimeGap * m_fPlaySpeed;
				float fMoveInSegment = sCurKey.fSpeed *fBrokenTime * m_fPlaySpeed + fStepSpeed / 2.0f * fBrokenTime * fBrokenTime;		
				float fPerc = fMoveInSegment / vDirBetweenKey.magnitude;
			
				vDirBetweenKey.Normalize();
				m_CurKeyData.vCameraDir = sNextKey.vCameraDir * fPerc + sCurKey.vCameraDir * (1 - fPerc);
				m_CurKeyData.vCameraDir.Normalize();
				if (bBackward)
					m_CurKeyData.vCameraDir *= -1;
				
				m_CurKeyData.vCameraUp = sNextKey.vCameraUp * fPerc + sCurKey.vCameraUp * (1 - fPerc);
                m_CurKeyData.vCameraUp.Normalize();
				// Position follows the straight chord between the two keys, not the curve.
				m_CurKeyData.vPos = sCurKey.vPos + vDirBetweenKey * fMoveInSegment;
				m_CurKeyData.fFov = sNextKey.fFov * fPerc + sCurKey.fFov * (1 - fPerc);
				m_CurKeyData.fRatio = sNextKey.fRatio * fPerc + sCurKey.fRatio * (1 - fPerc);
				m_CurKeyData.fVisualRange = sNextKey.fVisualRange * fPerc + sCurKey.fVisualRange * (1 - fPerc);
				// bFixed is not blended; it comes from the key being left.
				m_CurKeyData.bFixed = sCurKey.bFixed;
				
				break;
			}
		}
		
		/// <summary>
		/// For each segment, emits the start point's own KeyData, then new keys for the polyline's
		/// interior vertices. Each new key is blended between the segment's two points by
		/// arc-length fraction. A segment's last vertex is covered by the next segment's start key.
		/// </summary>
		private void genKeyPoints()
		{
			m_listKeyPoints.Clear();
			
			int nPointNum = m_Bezier.GetPointNum();
			int nSegmentNum = m_Bezier.GetSegmentNum();
			Point pNextPoint = null;
			for (int i = 0; i < nSegmentNum; ++ i)
			{
				Point pPoint = m_Bezier.PointIndexOf(i);
				pNextPoint = m_Bezier.PointIndexOf(i + 1);
				// On a closed path the last segment blends toward point 0's data instead of the
				// last point's.
				if (i + 1 == nPointNum - 1)
				{
					if ((m_Bezier.PointIndexOf(nPointNum-1).Pos - m_Bezier.PointIndexOf(0).Pos).magnitude < 0.01f)
						pNextPoint = m_Bezier.PointIndexOf(0);
				}
				m_listKeyPoints.AddLast(pPoint.keyData);
				LinkedList<Vector3> points = m_Bezier.SegmentIndexOf(i).Points;
				float fSegLength = m_Bezier.SegmentIndexOf(i).GetLength();
				float fLength = 0;
				for (LinkedListNode<Vector3> j = points.First.Next; j != points.Last; j = j.Next)
				{
					fLength += (j.Value - j.Previous.Value).magnitude;
					float fPerc = fLength / fSegLength;
					KeyData keyData = new KeyData();
					keyData.vPos = j.Value;
					keyData.vCameraDir = pPoint.keyData.vCameraDir * (1 - fPerc) + pNextPoint.keyData.vCameraDir * fPerc;
					keyData.vCameraUp = pPoint.keyData.vCameraUp * (1 - fPerc) + pNextPoint.keyData.vCameraUp * fPerc;
					keyData.fSpeed = pPoint.keyData.fSpeed * (1 - fPerc) + pNextPoint.keyData.fSpeed * fPerc;
					keyData.fFov = pPoint.keyData.fFov * (1 - fPerc) + pNextPoint.keyData.fFov * fPerc;
					keyData.fRatio = pPoint.keyData.fRatio * (1 - fPerc) + pNextPoint.keyData.fRatio * fPerc;
					keyData.fVisualRange = pPoint.keyData.fVisualRange * (1 - fPerc) + pNextPoint.keyData.fVisualRange * fPerc;
					keyData.bFixed = pPoint.keyData.bFixed;
					m_listKeyPoints.AddLast(keyData);
				}
			}
			if (pNextPoint != null)
			{
				KeyData lastKey = pNextPoint.keyData;
				// A copy is appended when the final point is point 0, because point 0's KeyData is
				// already the first key. Appending it again would let updateKeyPoints overwrite
				// its time of 0 with the full duration.
				if (pNextPoint == m_Bezier.PointIndexOf(0))
					lastKey = new KeyData { vPos = pNextPoint.keyData.vPos, vCameraDir = pNextPoint.keyData.vCameraDir, vCameraUp = pNextPoint.keyData.vCameraUp, fSpeed = pNextPoint.keyData.fSpeed, fFov = pNextPoint.keyData.fFov, fRatio = pNextPoint.keyData.fRatio, fVisualRange = pNextPoint.keyData.fVisualRange, bFixed = pNextPoint.keyData.bFixed };
				m_listKeyPoints.AddLast(lastKey);
			}
		}
		
		/// <summary>
		/// Arrival time from the previous key is the distance divided by the mean of the two
		/// speeds, then by the play speed: a distance of 6 with speeds 2 and 4 takes 2, or 1 at
		/// play speed 2. If both speeds are 0 the time is infinite, or NaN for a zero distance.
		/// </summary>
		private void updateKeyPoints()
		{
			for (LinkedListNode<KeyData> it = m_listKeyPoints.First; it != null; it = it.Next)
			{
				KeyData keyData = it.Value;
				if (m_bConstantSpeed)
					keyData.fSpeed = m_fSpeed;
				if (it == m_listKeyPoints.First)
				{
					keyData.fTime = 0;
				}
				else
				{
					KeyData preKey = it.Previous.Value;
					float fDist = (keyData.vPos - preKey.vPos).magnitude;
					keyData.fTime = preKey.fTime + (2 * fDist) / (preKey.fSpeed + keyData.fSpeed) / m_fPlaySpeed;
				}
			}	
		}
		
	}
}
