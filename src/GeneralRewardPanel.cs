/*
 * Shows a reward popup built from one RewardContext passed to onShow, with one slot per object in
 * the m_rewards list. onShow turns a drop id, a DropDetail message or a ready-made list into
 * ItemDescInfo entries through ItemMgr. fillReward paints each slot's amount, icon, frame,
 * fragment mask and name, and attaches the entry to the slot so a click can open a detail panel.
 * The accept button runs the action chosen by rewardFrom, then plays the hide animation and calls
 * Hide. mHiding blocks a second accept while that animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using battlelogic;

public class GeneralRewardPanel : View
{
    /// <summary>
    /// Holds the data onShow needs. One source is picked: dropId when it is nonzero, else
    /// dropDetail, else listItemDescInfo. userData must box an int when rewardFrom is
    /// FunctionActivate or LoseBattle, because OnClickAccept unboxes it.
    /// </summary>
    public sealed class RewardContext
    {
        /// <summary>
        /// Chooses what OnClickAccept does. JustForShow only closes the popup. FunctionActivate
        /// asks FunctionActivateMgr to reward the function id in userData. LoseBattle sends a
        /// CGetFailReward carrying the int in userData.
        /// </summary>
        public enum RewardFrom
        {
            JustForShow,
            FunctionActivate,
            LoseBattle
        }
        public int dropId;
        public packages.msg.DropDetail dropDetail;
        public List<ItemMgr.ItemDescInfo> listItemDescInfo;
        public RewardFrom rewardFrom;
        public System.Object userData;
    }
    /// <summary>
    /// Replaced on each onShow and read by OnClickAccept, so it always belongs to the popup
    /// currently on screen.
    /// </summary>
    private RewardContext mRewardContext;
    /// <summary>
    /// True from an accept click until the next onShow, so repeated clicks during hideAnim neither
    /// resend the request nor start a second hide.
    /// </summary>
    private bool mHiding;
    #region UI Define
    private GameObject m_main;
    private GameObject btn_accept_reward;
    /// <summary>
    /// Slot objects from the UIGameObjectList under m_rewards. Their count caps how many entries
    /// are shown, and any extra entries are dropped.
    /// </summary>
    private GameObject[] m_rewards;
    private GameObject m_rewardsObj;
    private GGeneralRewardGrid grp_reward_1;
    private GGeneralRewardGrid grp_reward_2;
    private GGeneralRewardGrid grp_reward_3;
    private GGeneralRewardGrid grp_reward_4;
    private GGeneralRewardGrid grp_reward_5;
    #endregion
    protected override void onInit()
    {
        layer = LAYER_UP_DIALOG;
        // Bound once at init; onShow does not rebind the handler.
        UIEventListener.Get(btn_accept_reward).onClick = OnClickAccept;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // param must be a RewardContext. A null param fails on the following dropId read, and any
        // other type fails this cast.
        mRewardContext = (RewardContext)(param);
        fillRewards(mRewardContext.dropId);

        // Picks the source in this order: a nonzero drop id, then the detail message, then the
        // prepared list.
        if (mRewardContext.dropId != 0)
        {
            fillRewards(mRewardContext.dropId);
        }
        else if (mRewardContext.dropDetail != null)
        {
            fillRewards(mRewardContext.dropDetail);
        }
        else if (mRewardContext.listItemDescInfo != null)
        {
            fillRewards(mRewardContext.listItemDescInfo);
        }

        // Puts m_main back at unit scale before the popup animation starts, so a scale left by an
        // earlier hide does not carry over.
        m_main.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_main));
        // Cleared only here, which lets the accept button work again for the new context.
        mHiding = false;
    }

    protected override void onHide(System.Type childView = null)
    {
        // Stops the show or hide coroutine if the view is hidden while it runs.
        StopAllCoroutines();
    }

    /// <summary>
    /// Fills the slots from ItemMgr's expansion of a drop id. Slot i is active only when the list
    /// has an entry at i. For example, with 5 slots and 3 entries, slots 0 to 2 are filled and
    /// slots 3 and 4 are hidden.
    /// </summary>
    private void fillRewards(int dropId)
    {
        List<ItemMgr.ItemDescInfo> listDropInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(dropId);

        for (int i = 0; i < m_rewards.Length; ++i)
        {
            m_rewards[i].SetActive(i < listDropInfo.Count);
            if (i < listDropInfo.Count)
            {
                fillReward(m_rewards[i].GetComponent<GGeneralRewardGrid>(), listDropInfo[i]);
            }
        }
    }

    /// <summary>
    /// Paints one slot; the icon and frame depend on the entry type. Type 8 looks up EquipmentCfg
    /// by extra to get the icon and the quality frame. Type 3 goes from HeroCfg to HeroModelCfg to
    /// get the head sprite, with a frame by hero quality. Any other type uses the entry's own icon.
    /// </summary>
    private void fillReward(GGeneralRewardGrid gGeneralRewardGrid, ItemMgr.ItemDescInfo itemDescInfo)
    {
        View.SetLabelText(gGeneralRewardGrid.txt_reward_amount, itemDescInfo.num.ToString());
        if (itemDescInfo.type == 8)
        {
            var equipCfg = cfg.EquipmentCfg.Get((int)itemDescInfo.extra);
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_icon, equipCfg.atlas, equipCfg.picPath, false);
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
        }
        else if (itemDescInfo.type == 3)
        {
            var heroCfg = cfg.HeroCfg.Get((int)itemDescInfo.extra);
            var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        }
        else
        {
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_icon, itemDescInfo.icon, false);
            // Type 7 takes its frame from the head-frame lookup, with extra passed as the quality.
            // Every other plain type gets item frame 0.
            if (itemDescInfo.type == 7)
            {
                View.SetUISpriteName(gGeneralRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName((int)itemDescInfo.extra), false);
            }
            else
            {
                View.SetUISpriteName(gGeneralRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0), false);
            }
        }

        // Runs after the icon block, so for type 5 the frame set here replaces the generic frame
        // chosen above.
        if (itemDescInfo.type == 5)
        {
            int itemTypeId = (int)itemDescInfo.extra;
            var itemCfg = cfg.ItemsCfg.Get(itemTypeId);
            View.SetUISpriteName(gGeneralRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemTypeId), false);
            // The mask is visible only for item config types 1 and 3, but its sprite is set for
            // every type 5 entry.
            gGeneralRewardGrid.m_frag_mask.SetActive(itemCfg.type == 1 || itemCfg.type == 3);
            View.SetUISpriteName(gGeneralRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type), false);
        }
        else
        {
            // Slots are reused across shows, so a mask left on by an earlier type 5 entry has to
            // be turned off here.
            gGeneralRewardGrid.m_frag_mask.SetActive(false);
        }

        View.SetLabelText(gGeneralRewardGrid.txt_reward_desc, itemDescInfo.name);
        // Stores the entry on the slot object; OnClickRewardGrid reads it back with UIContext.Get.
        UIContext.Attach(gGeneralRewardGrid.gameObject, itemDescInfo);
        UIEventListener.Get(gGeneralRewardGrid.gameObject).onClick = OnClickRewardGrid;
    }

    /// <summary>
    /// Expands a server DropDetail through ItemMgr, then fills the slots through the list overload.
    /// </summary>
    private void fillRewards(packages.msg.DropDetail dropDetail)
    {
        List<ItemMgr.ItemDescInfo> listDropInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(dropDetail);

        fillRewards(listDropInfo);
    }

    /// <summary>
    /// Uses the same slot rule as the drop id overload: entries past the slot count are ignored and
    /// unused slots are hidden.
    /// </summary>
    private void fillRewards(List<ItemMgr.ItemDescInfo> listItemDescInfo)
    {
        for (int i = 0; i < m_rewards.Length; ++i)
        {
            m_rewards[i].SetActive(i < listItemDescInfo.Count);
            if (i < listItemDescInfo.Count)
            {
                fillReward(m_rewards[i].GetComponent<GGeneralRewardGrid>(), listItemDescInfo[i]);
            }
        }
    }

    /// <summary>
    /// Opens a modal detail view by entry type, using extra as the id. Type 5 opens ItemDescPanel,
    /// type 3 opens HeroInfoPanel with a new HeroInfo, and type 8 opens EquipmentInfoPanel through
    /// an EquipContext. Other types only play the click sound.
    /// </summary>
    private void OnClickRewardGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        var itemDescInfo = UIContext.Get<ItemMgr.ItemDescInfo>(go);
        switch (itemDescInfo.type)
        {
            case 5:
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)itemDescInfo.extra);
                break;
            case 3:
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)itemDescInfo.extra));
                break;
            case 8:
                var equipContext = new EquipContext();
                equipContext.equipTypeId = (int)itemDescInfo.extra;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, equipContext);
                break;
            default:
                break;
        }
    }

    private void OnClickAccept(GameObject go)
    {
        if (mHiding)
            return;
        Singleton<AudioMgr>.Instance.PlayClickButton();
        switch (mRewardContext.rewardFrom)
        {
            case RewardContext.RewardFrom.FunctionActivate:
                // The unboxing throws if userData is not a boxed int.
                int functionId = (int)mRewardContext.userData;
                Singleton<FunctionActivateMgr>.Instance.RewardFunction(functionId);
                break;
            case RewardContext.RewardFrom.LoseBattle:
                int chapterId = (int)mRewardContext.userData;
                var p = new chapter.msg.CGetFailReward();
                // failTime is filled with the int read from userData; Send is given no response
                // callback.
                p.failTime = chapterId;
                OnlineMgr.Ins.Send(p, null);
                break;
            case RewardContext.RewardFrom.JustForShow:
                break;
            default:
                break;
        }
        // Set before the coroutine starts, so any click during the hide animation returns at the
        // top.
        mHiding = true;
        StartCoroutine(hideAnim());
    }

    /// <summary>
    /// Plays the hide animation from unit scale, waits for it to finish, then calls Hide, which
    /// leads to onHide.
    /// </summary>
    IEnumerator hideAnim()
    {
        m_main.transform.localScale = Vector3.one;
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }

    #region autoFlag
    protected override void Awake()
    {
        base.Awake();
        // Children are found by fixed paths under this transform. A renamed or moved child makes
        // Find return null, and the gameObject access then throws.
        m_main = transform.Find("m_main").gameObject;
        btn_accept_reward = transform.Find("m_main/btn_accept_reward").gameObject;
        m_rewards = transform.Find("m_main/m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("m_main/m_rewards").gameObject;
        grp_reward_1 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("m_main/m_rewards/grp_reward_1").gameObject);
        grp_reward_2 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("m_main/m_rewards/grp_reward_2").gameObject);
        grp_reward_3 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("m_main/m_rewards/grp_reward_3").gameObject);
        grp_reward_4 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("m_main/m_rewards/grp_reward_4").gameObject);
        grp_reward_5 = View.AddComponentIfNotExist<GGeneralRewardGrid>(transform.Find("m_main/m_rewards/grp_reward_5").gameObject);
        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
