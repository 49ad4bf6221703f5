/*
 * Shifts the depth of every active UIWidget under this object by an offset. Each widget's depth
 * before its first shift is recorded, so the offset can later be changed or undone.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDepthAdjust : MonoBehaviour
{
    int mDepthAdjust;

    readonly Dictionary<UIWidget, int> mDicDepth = new Dictionary<UIWidget, int>();

    public void SetDepthAdjust(int depthAdjust)
    {
        if (mDepthAdjust != depthAdjust)
        {
            mDepthAdjust = depthAdjust;
            UIWidget[] uis = gameObject.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget ui in uis)
            {
                if (!mDicDepth.ContainsKey(ui)) mDicDepth[ui] = ui.depth;
                // Depth is base plus offset: base 5 with offset 10 gives 15, and offset 0 restores
                // 5. Widgets added while the offset is unchanged are not touched, because the
                // method returns early.
                ui.depth = mDicDepth[ui] + mDepthAdjust;
            }
        }
    }

    public void AdjustDepth(int depthAdjust)
    {
        if (mDepthAdjust != depthAdjust)
        {
            // Shifts by the difference from the current offset; like SetDepthAdjust it records
            // base depths before the first shift.
            int delta = depthAdjust - mDepthAdjust;
            mDepthAdjust = depthAdjust;

            UIWidget[] uis = gameObject.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget ui in uis)
            {
                if (!mDicDepth.ContainsKey(ui)) mDicDepth[ui] = ui.depth;
                // A widget first seen here moves only by delta: with base 5 and the offset going
                // from 10 to 12, it ends at 7, not 17.
                ui.depth += delta;
            }
        }
    }

    void OnDisable()
    {
        // Resets to offset 0 so the recorded depths return.
        SetDepthAdjust(0);
    }

    void OnDestroy()
    {
        SetDepthAdjust(0);
    }
}
