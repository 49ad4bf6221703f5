/*
 * An empty view kept on LAYER_WAITTING instead of LAYER_DIALOG: it only sets its layer in onInit
 * and registers with ViewManager in Awake, and its show, hide and destroy hooks do nothing.
 */
using UnityEngine;
using System;

public class WaittingPanel : View
{
	public WaittingPanel()
	{
	}

    protected override void onInit()
    {
        layer = LAYER_WAITTING;

        ///[af_create_block id="7fb048ae129f4320a79623f4203dd9f0" comment="OnInit"]

///[af_create_block]
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
    }

    protected override void onHide(Type childView = null)
    {
    }



    protected override void Awake()
    {
        base.Awake();

        ///[af_create_block id="995205930491498cb245c214556797f0" comment="初始化变量"]

///[af_create_block]

        ViewManager.GetInstance().addView(this);
    }
}
