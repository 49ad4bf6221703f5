/*
 * Debug console view that sends typed commands to the server and keeps a short command history.
 * Update works only while the view is shown. Return sends the label's text as a CGMCommand unless
 * clientCmd handles it locally. The Up and Down arrows step through history, writing the chosen
 * entry into both the label and the input. Awake finds the input children and registers the view
 * with ViewManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class GmConsole : View
{
    private GameObject inp_cmd;
    private GameObject txt_content;

    /// <summary>
    /// Sent commands, oldest first; client-only commands are not recorded.
    /// </summary>
    private List<string> history = new List<string>();
    private int curIndex = -1;
    const int History_Size = 10;

    protected override void onInit()
    {
        mHideSceneOnShow = false;
        SetLabelText(txt_content, string.Empty);
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        UIInput inp = inp_cmd.GetComponent<UIInput>();
        inp.selected = true;
    }


    protected override void onHide(System.Type childView = null)
    {
        curIndex = -1;
        SetLabelText(txt_content, string.Empty);
    }

    private void Update()
    {
        if(!IsShow)
        {
            return;
        }

        UIInput inp = inp_cmd.GetComponent<UIInput>();
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            string cmd = GetNextHistory();
            if(cmd != null)
            {
                SetLabelText(txt_content, cmd);
                inp.selected = true;
                inp.value = cmd;
            }
        }
        else if(Input.GetKeyUp(KeyCode.DownArrow))
        {
            string cmd = GetPrevHistory();
            if(cmd != null)
            {
                SetLabelText(txt_content, cmd);
                inp.selected = true;
                inp.value = cmd;
            }
        }
        else if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            // The command is read from the label the input writes into. An empty line or a
            // client-only command is not sent but still resets the input.
            string value = GetLabelText(txt_content);
            if(value.Length > 0 && !clientCmd(value))
            {
                gm.msg.CGMCommand req = new gm.msg.CGMCommand();
                req.cmd = value;
                OnlineMgr.Ins.Send(req);
                AddToHostory(value);
            }
            
            SetLabelText(txt_content, string.Empty);
            inp.selected = true;
            inp.value = string.Empty;
            curIndex = -1;
            
        }
    }

    /// <summary>
    /// Re-sending a command moves it to the newest slot instead of duplicating it; beyond ten
    /// entries the oldest are dropped.
    /// </summary>
    void AddToHostory(string cmd)
    {
        history.Remove(cmd);
        history.Add(cmd);
        while (history.Count > History_Size)
        {
            history.RemoveAt(0);
        }
    }

    /// <summary>
    /// Up arrow: starts at the newest entry, walks toward the oldest and wraps to the newest after
    /// index 0. curIndex is shared with GetPrevHistory, so for history a, b, c the keys Up, Up,
    /// Down give c, b, a.
    /// </summary>
    string GetNextHistory()
    {
        if (history.Count == 0) return null;
        if (curIndex < 0)
            curIndex = history.Count - 1;
        if (curIndex >= history.Count)
            curIndex = 0;

        return history[curIndex--];
    }

    /// <summary>
    /// Down arrow: starts at the oldest entry, walks toward the newest and wraps to index 0 past
    /// the end.
    /// </summary>
    string GetPrevHistory()
    {
        if (history.Count == 0) return null;
        if (curIndex < 0)
            curIndex = 0;
        if (curIndex >= history.Count)
            curIndex = 0;

        return history[curIndex++];
    }

    /// <summary>
    /// 处理仅限客户端的指令
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    bool clientCmd(string cmd)
    {
        // Matched case-insensitively; returning true keeps the command from being sent to the
        // server.
        cmd = cmd.ToLower();
        switch (cmd)
        {
            case "sellallhero":
                sellAllHeroButFormation();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sends one sell request for every hero outside the formation whose config allows selling, and
    /// no request when none qualify.
    /// </summary>
    void sellAllHeroButFormation()
    {
        hero.msg.CSellHeroes req = new hero.msg.CSellHeroes();
        foreach (var item in Singleton<HeroMgr>.Instance.getAllList())
        {
            if (Singleton<FormationMgr>.Instance.IsHeroInFormation(item.Id))
                continue;

            if (!item.Cfg.canSell)
                continue;

            req.heroIds.Add(item.Id);
        }

        if (req.heroIds.Count > 0)
        {
            OnlineMgr.Ins.Send(req);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Both children must exist under this transform, or Find returns null and reading
        // gameObject throws.
        inp_cmd = transform.Find("inp_cmd").gameObject;
        txt_content = transform.Find("inp_cmd/txt_content").gameObject;

        ViewManager.GetInstance().addView(this);

    }
}
