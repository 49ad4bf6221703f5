/*
 * Shows the message board for one hero type: its picture, name and stars, a scroll list of posts,
 * and an input for new posts. Showing sends CHeroPost for the type passed as param. Five reply
 * handlers then keep two lists: top posts sorted by score, and normal posts held newest id first,
 * with added posts going on the front and older pages on the back. The scroll list shows top
 * posts, then normal posts, then a "more" cell while older posts may remain. Replies for another
 * hero type are ignored, and hiding clears the lists and handlers.
 */
using hero.msg;
using hero;
using UnityEngine;
using cfg;

public class HeroBBSPanel : View
{
    /// <summary>
    /// Hero type whose board is shown; -1 while hidden.
    /// </summary>
    int mHeroTypeId = -1;

    readonly BetterList<HeroPost> mTopPosts = new BetterList<HeroPost>();
    /// <summary>
    /// Kept in falling id order. OnSDelHeroPost and Find stop early on that order, and paging uses
    /// its first and last ids.
    /// </summary>
    readonly BetterList<HeroPost> mPosts = new BetterList<HeroPost>();
    UIScrollPanel2 mScrollPanel;
    /// <summary>
    /// Set once a reply holds fewer posts than a page; it hides the trailing "more" cell.
    /// </summary>
    bool notHaveMore = false;

    #region View

    protected override void onInit()
    {
        layer = LAYER_UP_DIALOG;

        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_send).onClick = OnClickSend;

        mScrollPanel = scp_msgs.GetComponent<UIScrollPanel2>();

        UIInput input = m_input.GetComponent<UIInput>();
        // The text set in the scene becomes the placeholder, which OnClickSend skips and
        // OnSAddHeroPost restores after a post.
        input.defaultText = input.value;
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // param must be a boxed int hero type id.
        mHeroTypeId = (int)param;

        FillHeroInfo();

        mScrollPanel.Clear();
        notHaveMore = false;

        // Handlers are assigned rather than added, so each replaces any earlier one; onHide sets
        // them back to null.
        SHeroPost.handler = OnSHeroPost;
        SAddHeroPost.handler = OnSAddHeroPost;
        SDelHeroPost.handler = OnSDelHeroPost;
        SHeroPostPage.handler = OnSHeroPostPage;
        SScoreHeroPost.handler = OnSScoreHeroPost;

        CHeroPost msg = new CHeroPost();
        msg.heroType = mHeroTypeId;
        OnlineMgr.Ins.Send(msg, typeof(SHeroPost));
    }

    protected override void onHide(System.Type childView = null)
    {
        mHeroTypeId = -1;
        mTopPosts.Clear();
        mPosts.Clear();

        SHeroPost.handler = null;
        SAddHeroPost.handler = null;
        SDelHeroPost.handler = null;
        SHeroPostPage.handler = null;
        SScoreHeroPost.handler = null;
    }

    private void OnSHeroPost(SHeroPost msg)
    {
        mTopPosts.Clear();
        mPosts.Clear();

        foreach (var i in msg.topPosts)
            mTopPosts.Add(i);
        // Top posts are ordered by HeroPostScoreCmp, while normal posts keep the order the server
        // sends.
        mTopPosts.Sort(HeroPostScoreCmp);
        foreach (var i in msg.posts)
            mPosts.Add(i);

        // A short first page means there is nothing older to fetch.
        if (msg.posts.Count < Consts.HERO_BBS_PAGE_SIZE)
            notHaveMore = true;

        mScrollPanel.Reset(GetCellNum(), FillCell);
    }

    private void OnSAddHeroPost(SAddHeroPost msg)
    {
        UIInput input = m_input.GetComponent<UIInput>();
        // The input is reset before the hero type check, so it clears even when the reply is
        // dropped.
        input.value = input.defaultText;

        if (msg.heroType != mHeroTypeId) return;
        if (msg.newPosts.Count == 0) return;
        // The batch is dropped when the newest shown post is newer than the batch's last entry.
        if (mPosts.size > 0 && mPosts[0].id > msg.newPosts[msg.newPosts.Count - 1].id) return;

        // Each post goes to the front, so a batch with ids 10 then 11 leaves 11 first, then 10,
        // then the older posts.
        foreach (var i in msg.newPosts)
            mPosts.Insert(0, i);

        mScrollPanel.Reset(GetCellNum(), FillCell);
    }

    private void OnSDelHeroPost(SDelHeroPost msg)
    {
        if (msg.heroType != mHeroTypeId) return;

        bool modify = false;
        // A deleted id is looked for among top posts first, then among normal posts.
        for (int i = 0, imax = mTopPosts.size; i < imax; i++)
        {
            if (mTopPosts[i].id == msg.id)
            {
                mTopPosts.RemoveAt(i);
                modify = true;
                break;
            }
        }

        if (!modify)
        {
            for (int i = 0, imax = mPosts.size; i < imax; i++)
            {
                // Because ids fall along the list, reaching a smaller id means the post is not
                // present.
                if (mPosts[i].id < msg.id) break;
                if (mPosts[i].id == msg.id)
                {
                    mPosts.RemoveAt(i);
                    modify = true;
                    break;
                }
            }
        }

        // Nothing is refreshed when the id was not found.
        if (modify)
            mScrollPanel.SetCellNum(GetCellNum());
    }

    private void OnSHeroPostPage(SHeroPostPage msg)
    {
        if (msg.heroType != mHeroTypeId) return;
        // An empty page shows a tip, ends paging and drops the "more" cell.
        if (msg.posts.Count == 0)
        {
            AlertBox.Show(137);
            notHaveMore = true;
            mScrollPanel.SetCellNum(GetCellNum());
            return;
        }

        // A page whose first id is not below the oldest shown one is dropped, which keeps the list
        // in falling order without repeats.
        if (mPosts.size > 0 && mPosts[mPosts.size - 1].id <= msg.posts[0].id) return;

        foreach (var i in msg.posts)
            mPosts.Add(i);

        if (msg.posts.Count < Consts.HERO_BBS_PAGE_SIZE)
            notHaveMore = true;

        // The count may not change (one post in, the "more" cell out), so the shown cells are
        // filled again too.
        mScrollPanel.SetCellNum(GetCellNum());
        mScrollPanel.UpdateAllCell(FillCell);
    }

    private void OnSScoreHeroPost(SScoreHeroPost msg)
    {
        if (msg.heroType != mHeroTypeId) return;
        if (msg.score < 0)
        {
            AlertBox.Show(138);
            return;
        }

        var post = Find(msg.id);
        if (post == null) return;

        post.score = msg.score;

        mScrollPanel.UpdateAllCell(FillCell);
    }

    private void FillCell(GameObject go, int index)
    {
        HeroPost post = null;
        // The index runs over top posts, then normal posts, and past both it is the "more" cell.
        // With 2 top and 8 normal posts and more to load, indexes 0-1 are top, 2-9 are normal and
        // 10 is "more".
        if (index < mTopPosts.size) post = mTopPosts[index];
        else if (index < mPosts.size + mTopPosts.size) post = mPosts[index - mTopPosts.size];

        var cell = go.GetComponent<GheroBBSCell>();
        cell.m_more.SetActive(post == null);
        cell.m_msg.SetActive(post != null);

        if (post != null)
        {
            // A post counts as the player's own when its role name equals the player's; own posts
            // use the self widgets and get a delete button.
            bool self = post.roleName == Singleton<RoleMgr>.Instance.RoleName;
            cell.m_best.SetActive(index < mTopPosts.size);
            View.SetLabelText(cell.txt_roleName, post.roleName);
            View.SetLabelText(cell.txt_level, "LV " + post.roleLevel);
            View.SetLabelText(self ? cell.txt_self_content : cell.txt_other_content, post.content);
            View.SetLabelText(self ? cell.txt_self_score : cell.txt_other_score, post.score.ToString());
            UIEventListener.Get(self ? cell.btn_self_zan : cell.btn_other_zan).onClick = OnClickZan;
            // The post id is attached to the like button for OnClickZan to read back.
            UIContext.Attach(self ? cell.btn_self_zan : cell.btn_other_zan, post.id);

            cell.m_self.SetActive(self);
            cell.m_other.SetActive(!self);

            if (self)
            {
                UIEventListener.Get(cell.btn_delete).onClick = OnClickDelete;
                UIContext.Attach(cell.btn_delete, post.id);
            }
        }
        else
        {
            UIEventListener.Get(cell.btn_more).onClick = OnClickMore;
        }
    }

    private int GetCellNum()
    {
        int num = mTopPosts.size + mPosts.size;
        // One extra cell is kept for "more" until notHaveMore is set.
        return notHaveMore ? num : num + 1;
    }

    private HeroPost Find(int id)
    {
        foreach (var i in mTopPosts)
        {
            if (i.id == id)
                return i;
        }

        foreach (var i in mPosts)
        {
            // Normal posts are searched only down to the first smaller id.
            if (i.id < id)
                break;
            if (i.id == id)
                return i;
        }

        return null;
    }

    private void OnClickZan(GameObject go)
    {
        int id = UIContext.Get<int>(go);
        var post = Find(id);
        if (post == null) return;

        // Scoring one's own post is refused locally with a tip.
        if (post.roleName == Singleton<RoleMgr>.Instance.RoleName)
        {
            AlertBox.Show(139);
            return;
        }

        CScoreHeroPost msg = new CScoreHeroPost();
        msg.heroType = mHeroTypeId;
        msg.id = id;
        OnlineMgr.Ins.Send(msg, typeof(SScoreHeroPost));
    }

    private void OnClickDelete(GameObject go)
    {
        int id = UIContext.Get<int>(go);
        var post = Find(id);
        if (post == null) return;

        // A delete request is sent only for the player's own posts.
        if (post.roleName != Singleton<RoleMgr>.Instance.RoleName) return;

        CDelHeroPost msg = new CDelHeroPost();
        msg.heroType = mHeroTypeId;
        msg.id = id;
        OnlineMgr.Ins.Send(msg, typeof(SDelHeroPost));
    }

    private void OnClickMore(GameObject go)
    {
        CHeroPostPage msg = new CHeroPostPage();
        msg.heroType = mHeroTypeId;
        // Asks for posts older than the oldest shown one, or 0 when the list is empty.
        msg.startId = 0;
        if (mPosts.size > 0)
            msg.startId = mPosts[mPosts.size - 1].id;

        OnlineMgr.Ins.Send(msg, typeof(SHeroPostPage));
    }

    private void OnClickClose(GameObject go)
    {
        Hide();
    }

    private void OnClickSend(GameObject go)
    {
        UIInput input = m_input.GetComponent<UIInput>();
        // The untouched placeholder and whitespace-only text are not sent.
        if (input.value == input.defaultText) return;

        string content = input.value.Trim();
        if (content.Length == 0) return;

        CAddHeroPost msg = new CAddHeroPost();
        msg.heroType = mHeroTypeId;
        msg.content = content;
        // The newest shown id, or 0 when the list is empty, is sent with the new post.
        msg.endId = 0;
        if (mPosts.size > 0)
            msg.endId = mPosts[0].id;

        OnlineMgr.Ins.Send(msg, typeof(SAddHeroPost));
    }

    private void FillHeroInfo()
    {
        var cfg = HeroCfg.Get(mHeroTypeId);
        var modelCfg = HeroModelCfg.Get(cfg.modelId);

        View.SetUISpriteName(m_head, modelCfg.headAtlas, modelCfg.headSprite);
        View.SetUISpriteName(m_headFrame, HeroMgr.GetHeadFrameName(cfg.quality));
        View.SetLabelText(txt_name, cfg.name);
        for (int i = 0; i < 5; i++)
        {
            // Star i is lit while i <= quality, so quality 2 lights stars 0 to 2, three in all.
            m_stars[i].SetActive(i <= cfg.quality);
        }
    }

    private static int HeroPostScoreCmp(HeroPost x, HeroPost y)
    {
        // Higher score comes first and ties go to the higher id: scores 5 and 3 give 3 - 5 = -2,
        // so the 5 comes first.
        return x.score == y.score ? (y.id - x.id) : (y.score - x.score);
    }

    #endregion

    #region 生命周期函数

    GameObject btn_close;
    GameObject btn_send;

    GameObject scp_msgs;
    GheroBBSCell m_cell;

    GameObject[] m_stars;
    GameObject m_starsObj;
    GameObject txt_name;
    GameObject m_head;
    GameObject m_headFrame;

    GameObject m_input;
    GameObject txt_message_to_send;

    protected override void Awake()
    {
        base.Awake();

        btn_close = transform.Find("btn_close").gameObject;
        btn_send = transform.Find("btn_send").gameObject;

        scp_msgs = transform.Find("content/scp_msgs").gameObject;
        m_cell = View.AddComponentIfNotExist<GheroBBSCell>(transform.Find("content/scp_msgs/panel/m_cell").gameObject);

        // Star objects come from the list component on hero/m_stars; FillHeroInfo uses the first
        // five.
        m_stars = transform.Find("hero/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
        m_starsObj = transform.Find("hero/m_stars").gameObject;
        txt_name = transform.Find("hero/name/txt_name").gameObject;
        m_head = transform.Find("hero/m_head").gameObject;
        m_headFrame = transform.Find("hero/m_headFrame").gameObject;

        m_input = transform.Find("m_input").gameObject;
        txt_message_to_send = transform.Find("m_input/txt_message_to_send").gameObject;

        ViewManager.GetInstance().addView(this);
    }

    #endregion
}
