/*
 * Base class for the guided introduction flows shown on an IntroductionPanel. OnShowView stores
 * the panel, then runs onInit on its first call and onShowView on later calls. OnViewClicked first
 * completes any text the panel is still displaying, and passes the click to the subclass only when
 * no text is being displayed. Subclasses load their lines with SetDialogs and step through them
 * with ShowDialog. The panel helpers do nothing while no panel has been set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IntroFlowController
{
    protected IntroductionPanel panel;

    protected bool isInit;

    protected int hh;

    protected List<string> dialogs;

    protected abstract void onInit();

    protected abstract void onShowView();

    protected abstract void onViewClicked();

    public void OnShowView(IntroductionPanel panel)
    {
        this.panel = panel;

        if (!isInit)
        {
            onInit();
            isInit = true;
        }
        else
        {
            onShowView();
        }
    }

    /// <summary>
    /// Uses panel without a null check, so OnShowView must have run first.
    /// </summary>
    public void OnViewClicked()
    {
        if (panel.IsDisplayText())
        {
            panel.FinishDisplayText();
        }
        else
        {
            onViewClicked();
        }
    }

    /// <summary>
    /// Copies the list, so later changes to the caller's list don't affect the flow, and rewinds
    /// the read position to the first line.
    /// </summary>
    protected void SetDialogs(List<string> list)
    {
        dialogs = new List<string>(list);
        hh = 0;
    }

    protected void ShowDialog()
    {
        // Calls made after the last line are ignored: with 3 lines, the fourth call finds hh == 3
        // and shows nothing. The read position still advances when panel is null, so that line is
        // skipped rather than kept.
        if (hh < dialogs.Count)
        {
            var content = dialogs[hh++];
            if (panel != null)
            {
                panel.ShowDialog(content);
            }
        }
    }

    protected void HideDialog()
    {
        if (panel != null)
        {
            panel.HideDialog();
            panel.DisableBoxCollidar();
        }
    }

    protected void SetHole(int holeId)
    {
        if (panel != null)
        {
            panel.SetHole(holeId);
        }
    }

    protected void HideHole()
    {
        if (panel != null)
        {
            panel.HideHole();
        }
    }

    protected void HidePanel()
    {
        if (panel != null)
        {
            panel.Hide();
        }
    }
}
