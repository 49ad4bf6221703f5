/*
 * Shows the armies that can be chosen as reinforcements for one stage and starts that stage's
 * battle with the chosen role. onShow takes the stage id, registers OnSGetFriendArmy and sends the
 * list request. The reply is sorted and turned into toggle cells. OnClickCell keeps at most one
 * cell selected, stores its role id in friendRoleId and sets BattleMgr's FriendAmry. The start
 * button passes stageId and friendRoleId to ChapterMgr.
 */
using cfg;
using chapter.msg;

/// <summary>
/// 攻击
/// </summary>
public class SelectFriendAmryPanel : View
{
    UIScrollPanel scrollPanel;

    /// <summary>
    /// The last list reply; OnClickCell searches its friendArmies to build the non-friend
    /// selection.
    /// </summary>
    private SGetFriendArmy msg;
    /// <summary>
    /// Zero means no reinforcement is chosen; it is reset on each new request and on deselect.
    /// </summary>
    private long friendRoleId;//选中的好友ID
    private int stageId;//当前关卡ID
    /// <summary>
    /// The cell selected last, kept so that selecting another cell can clear it; it is reset when
    /// the list is rebuilt.
    /// </summary>
    private GFriendArmy lastSelectedCell;

    private UnityEngine.GameObject btn_start;
    private UnityEngine.GameObject btn_formation;
    private UnityEngine.GameObject btn_back;
    private UnityEngine.GameObject scp_army;
    private GFriendArmy m_cell;

    public SelectFriendAmryPanel()
    {

    }

    protected override void onInit()
    {
        scrollPanel = scp_army.GetComponent<UIScrollPanel>();

        UIEventListener.Get(btn_start).onClick = OnClickStartBattle;
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_formation).onClick = OnClickForm;
    }

    protected override void onDestroy()
    {

    }

    /// <summary>
    /// With a null param the old list and stageId stay as they were and nothing is requested;
    /// otherwise the param must be a boxed int, or the cast throws.
    /// </summary>
    protected override void onShow(System.Object param = null, System.Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();

        if (param != null)
        {
            scrollPanel.Clear();

            friendRoleId = 0;
            stageId = (int)param;
            // The handler is removed in onHide, so a reply that arrives after the panel is hidden
            // does not rebuild the list.
            SGetFriendArmy.handler += OnSGetFriendArmy;
            CGetFriendArmy msg = new CGetFriendArmy();
            OnlineMgr.Ins.Send(msg, typeof(SGetFriendArmy));
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        SGetFriendArmy.handler -= OnSGetFriendArmy;
    }

    private void OnClickBack(UnityEngine.GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    /// <summary>
    /// The formation panel opens as a child view of this panel, not as a separate top-level view.
    /// </summary>
    private void OnClickForm(UnityEngine.GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        ShowChildView<FormationPanel>(-1, true);
    }

    /// <summary>
    /// 收到好友服务器列表 接收通知
    /// </summary>
    /// <param name="msg"></param>
    private void OnSGetFriendArmy(SGetFriendArmy msg)
    {
        // Rebuilds the whole list from the reply, dropping the earlier cells and any selection.
        this.msg = msg;
        this.lastSelectedCell = null;

        // Sorted with FriendAmryComparor, so friends come first and higher levels come before
        // lower ones.
        this.msg.friendArmies.Sort(new FriendAmryComparor());

        scrollPanel.Clear();

        foreach (var groupFriend in this.msg.friendArmies)
        {
            UnityEngine.GameObject goCell = scrollPanel.MakeCell();
            scrollPanel.AddCell(goCell);
            GFriendArmy gFriendArmy = goCell.GetComponent<GFriendArmy>();

            View.SetLabelText(gFriendArmy.m_name, groupFriend.name);
            View.SetLabelText(gFriendArmy.txt_level, groupFriend.level.ToString());
            int heroTypeId = groupFriend.mainHeroTypeId;//组队的武将最高级
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
            cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(gFriendArmy.m_Head, heroModelCfg.headAtlas, heroModelCfg.headSprite);
            View.SetLabelText(gFriendArmy.txt_name, heroCfg.name);
            View.SetLabelText(gFriendArmy.txt_power, groupFriend.zhanli.ToString());
            cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);
            View.SetUISpriteName(gFriendArmy.m_bingke, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
            View.SetUISpriteName(gFriendArmy.m_headFrame, HeroMgr.GetHeadFrameName(heroCfg.quality));
            gFriendArmy.m_selectedIcon.SetActive(false);
            gFriendArmy.m_yuanJunIcon.SetActive(true);

            // Friends and non-friends show different hunli cost constants on their cells.
            gFriendArmy.m_friendIcon.SetActive(Singleton<FriendMgr>.Instance.IsFriend(groupFriend.roleId));

            if (Singleton<FriendMgr>.Instance.IsFriend(groupFriend.roleId)) {
                View.SetLabelText(gFriendArmy.txt_junGongNum, Consts.ASK_FRIEND_ARMY_HUNLI_POINT.ToString());
            } else {
                View.SetLabelText(gFriendArmy.txt_junGongNum, Consts.ASK_NOT_FRIEND_HUNLI_POINT.ToString());
            }



            // The role id and the cell's component go on the toggle object, so OnClickCell can
            // recover both from the clicked object.
            UIContext.Attach(gFriendArmy.ckb_army, new AttachObj(groupFriend.roleId, gFriendArmy));
            UIEventListener.Get(gFriendArmy.ckb_army).onClick = OnClickCell;

            UIToggle uiToggle = gFriendArmy.ckb_army.GetComponent<UIToggle>();
            // Every cell starts unchecked, to match friendRoleId being cleared in onShow.
            uiToggle.isChecked = false;

            gFriendArmy.m_selected_mark.SetActive(false);
        }
        scrollPanel.ReRange();

        // Tells the introduction flow how many armies are listed, if a listener is registered.
        if (IntroductionEvent.friendAmrySize != null)
        {
            IntroductionEvent.friendAmrySize(msg.friendArmies.Count);
        }
    }

    private class AttachObj {
        public long friendId;
        public GFriendArmy gFriendArmy;

        public AttachObj(long friendId, GFriendArmy gFriendArmy) {
            this.friendId = friendId;
            this.gFriendArmy = gFriendArmy;
        }
    }

    /// <summary>
    /// The toggle's state has already changed when this runs, so isChecked means the cell has just
    /// been selected.
    /// </summary>
    private void OnClickCell(UnityEngine.GameObject go)
    {
        PlayClick();

        AttachObj attachObj = UIContext.Get<AttachObj>(go);
        long friendId = attachObj.friendId;
        UIToggle uiToggle = go.GetComponent<UIToggle>();

        if (uiToggle.isChecked) {
            friendRoleId = friendId;//选中的好友ID
            attachObj.gFriendArmy.m_selectedIcon.SetActive(true);

            attachObj.gFriendArmy.m_selected_mark.SetActive(true);
            attachObj.gFriendArmy.m_yuanJunIcon.SetActive(false);

            // Unchecks the previous cell in code, so at most one cell stays selected.
            if (lastSelectedCell != null) {
                lastSelectedCell.ckb_army.GetComponent<UIToggle>().isChecked = false;
                lastSelectedCell.m_selectedIcon.SetActive(false);

                lastSelectedCell.m_selected_mark.SetActive(false);
                lastSelectedCell.m_yuanJunIcon.SetActive(true);
            }
            lastSelectedCell = attachObj.gFriendArmy;

            // A friend sets FriendAmry to null; a non-friend's details are copied from the
            // matching list entry. If no entry matches, FriendAmry keeps its earlier value.
            if (Singleton<FriendMgr>.Instance.IsFriend(friendId))
            {
                Singleton<BattleMgr>.Instance.FriendAmry = null;
            }
            else {
                foreach (FriendArmy fa in msg.friendArmies)
                {
                    if (fa.roleId == friendId)
                    {
                        BattleMgr.SelectFriendArmy sfa = new BattleMgr.SelectFriendArmy();
                        sfa.roleId = friendId;
                        sfa.mainHeroType = fa.mainHeroTypeId;
                        sfa.name = fa.name;
                        sfa.level = fa.level;
                        sfa.zhanli = fa.zhanli;

                        Singleton<BattleMgr>.Instance.FriendAmry = sfa;
                        break;
                    }
                }
            }
            if (IntroductionEvent.onSelectFriendAmry != null)
            {
                IntroductionEvent.onSelectFriendAmry();
            }
        }
        else {
            // Deselecting clears the chosen id, the previous-cell link and the battle manager's
            // selection together.
            friendRoleId = 0;//清除

            lastSelectedCell = null;
            attachObj.gFriendArmy.m_selectedIcon.SetActive(false);
            attachObj.gFriendArmy.m_yuanJunIcon.SetActive(true);

            attachObj.gFriendArmy.m_selected_mark.SetActive(false);
            Singleton<BattleMgr>.Instance.FriendAmry = null;
        }
    }

    //开始战斗
    private void OnClickStartBattle(UnityEngine.GameObject go)
    {
        // Stops any coroutines of this panel before the battle is started.
        StopAllCoroutines();

        Singleton<AudioMgr>.Instance.PlayBattlePrepare();

        // friendRoleId is 0 when no reinforcement is selected.
        Singleton<ChapterMgr>.Instance.StartStageBattle(stageId, friendRoleId);
    }

    private void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    /// <summary>
    /// Caches the buttons and the scroll list by hierarchy path for onInit to use, then registers
    /// the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_start = transform.Find("btn_start").gameObject;
        btn_formation = transform.Find("btn_formation").gameObject;
        btn_back = transform.Find("pre/btn_back").gameObject;
        scp_army = transform.Find("reinforcement_list/reinforcement/scp_army").gameObject;
        m_cell = AddComponentIfNotExist<GFriendArmy>(transform.Find("reinforcement_list/reinforcement/scp_army/panel/m_cell").gameObject);
        ViewManager.GetInstance().addView(this);
    }

    /// <summary>
    /// Orders friends before non-friends. Within the same group, higher levels come first, and
    /// equal levels are ordered by name.
    /// </summary>
    public class FriendAmryComparor : System.Collections.Generic.IComparer<FriendArmy> {

        public int Compare(FriendArmy f1, FriendArmy f2) {
            bool isFriend1 = Singleton<FriendMgr>.Instance.IsFriend(f1.roleId);
            bool isFriend2 = Singleton<FriendMgr>.Instance.IsFriend(f2.roleId);
            if (isFriend1 && isFriend2 || (!isFriend1 && !isFriend2)) { 
                // A positive result puts f2 first; with levels 25 and 30 it returns 5, so the
                // level-30 army sorts first.
                int levelMinus = f2.level - f1.level;
                if (levelMinus != 0) {
                    return levelMinus;
                } else {
                    //升级 条件一样按名字
                    return f1.name.CompareTo(f2.name);
                }
            } else {
                if (isFriend1) {
                    return -1;
                } else {
                    return 1;
                }
            }
        }

    }
}
