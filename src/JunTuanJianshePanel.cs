/*
 * Shows one legion technology of the type passed to onShow, with its current and next effect, its
 * level, its experience and the material cost of the next upgrade. fillInfo writes the cost label
 * as "spend/held", and both fillJianzhuExp and OnClickDo read the spend back out of that label
 * text, so the label is the state they share. Pressing the upgrade button sends the whole spend to
 * JunTuanMgr.UpgradeKeji. The OnUpgradeKeji event then refreshes the panel, but only for the same
 * type.
 */
using UnityEngine;
using System.Collections;
using juntuan.msg;
using cfg;

/// <summary>
/// 军团建设
/// </summary>
public class JunTuanJianshePanel : View {

	/// <summary>
	/// Text ids passed to AlertBox.Show.
	/// </summary>
	private const int TXT_NO_ENOUGH_JIANCAI = 1235;
	private const int TXT_ALREADY_MAX_LEVEL = 1236;

	private int mType;
	/// <summary>
	/// The cost label's starting color, restored whenever the cost can be paid.
	/// </summary>
	private Color mInitTxtColor;
	private bool mHiding;
	
	private GameObject m_main;
	private GameObject btn_close;
	private GameObject btn_do;
	private GameObject txt_effect_desc_cur;
	private GameObject txt_effect_desc_next;
	private GameObject txt_desc;
	private GameObject m_icon;
	private GameObject m_caption;
	private GameObject txt_cost;
	private GameObject pgsb_exp;
	private GameObject txt_level;
	private GameObject txt_exp;
	
	public JunTuanJianshePanel() {
	}

	protected override void onInit() {
		layer = LAYER_DIALOG;
		
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(btn_do).onClick = OnClickDo;
		mInitTxtColor = txt_cost.GetComponent<UILabel>().color;
	}
	
	protected override void onDestroy() {
		
	}
	
	protected override void onShow(object param=null, System.Type childView=null) {
		JunTuanEvent.OnUpgradeKeji += OnUpgradeKeji;
		if (param == null) {
			Hide();
			return;
		}
		// The parameter must be a boxed int; it names the technology type used by every JunTuanMgr
		// lookup in this panel.
		mType = (int)param;
		fillInfo();
		m_main.transform.localScale = Vector3.one;
		StartCoroutine(Utils.ShowPopupWindow(m_main));
		mHiding = false;
	}
	
	protected override void onHide(System.Type childView=null) {
		JunTuanEvent.OnUpgradeKeji -= OnUpgradeKeji;
		StopAllCoroutines();
	}
	
	
	/// <summary>
	/// 关闭按钮事件
	/// </summary>
	private void OnClickClose(GameObject go) {
		if (mHiding) {
			return;
		}
		Singleton<AudioMgr>.Instance.PlayClickButton();
		mHiding = true;
		mHiding = true;
		StartCoroutine(hideAnim());
	}

	/// <summary>
	/// 升级按钮事件
	/// </summary>
	private void OnClickDo(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();

		JunTuanKeJi keji = Singleton<JunTuanMgr>.Instance.GetKeji(mType);
		int cfgId = Singleton<JunTuanMgr>.Instance.GetKejiId(mType, keji.level);
		JunTuanUpgradeCfg cfg = JunTuanUpgradeCfg.Get(cfgId);
		// A nextId of -1 marks the top level.
		if (cfg.nextId == -1) {
			//already max level
			AlertBox.Show(TXT_ALREADY_MAX_LEVEL);
			return;
		}
		//尝试着把全部军团材料资源花掉
		string[] costArr = View.GetLabelText(txt_cost).Split('/');
		// The amount comes from the first part of the cost label that fillInfo wrote, so "120/300"
		// gives 120; if the label text is not in that form, int.Parse throws.
		int useMaterial = int.Parse(costArr[0]);
		// Zero means either no material is held or nothing more is needed.
		if (useMaterial <= 0) {
			AlertBox.Show(TXT_NO_ENOUGH_JIANCAI);
			return;
		}
		
		Singleton<JunTuanMgr>.Instance.UpgradeKeji(mType, useMaterial);
	}
	
	/// <summary>
	/// 填充等级信息
	/// </summary>
	private void fillInfo() {
		
		JunTuanKeJi keji = Singleton<JunTuanMgr>.Instance.GetKeji(mType);
		int cfgId = Singleton<JunTuanMgr>.Instance.GetKejiId(mType, keji.level);
		JunTuanUpgradeCfg cfg = JunTuanUpgradeCfg.Get(cfgId);
		
		View.SetUISpriteName(m_caption, cfg.titlePath, false);
		View.SetUISpriteName(m_icon, cfg.iconPath, false);
		m_caption.GetComponent<UISprite>().MakePixelPerfect();
		m_icon.GetComponent<UISprite>().MakePixelPerfect();

		int curJianCai = Singleton<ItemMgr>.Instance.GetItemNum(Consts.ITEM_JIANCAI_ID);
		if (cfg.nextId != -1) {
			// The spend is capped by both the missing experience and the material held. For
			// example, cfg.exp 500, keji.exp 200 and 120 held give needExp 300 and canCost 120,
			// shown as "120/120" in red because 300 exceeds 120.
			int needExp = cfg.exp - keji.exp;
			int canCost = Mathf.Min(needExp, curJianCai);
			View.SetLabelText(txt_cost, canCost + "/" + curJianCai, needExp <= canCost ? mInitTxtColor : Color.red);

			// 下一级效果
			JunTuanUpgradeCfg nextcfg = JunTuanUpgradeCfg.Get(cfg.nextId);
			View.SetLabelText(txt_effect_desc_next, nextcfg.effectDesc);
		} else {
			// At the top level nothing can be spent, so the cost is 0 and the next effect is left
			// blank.
			View.SetLabelText(txt_cost, "0/" + curJianCai, mInitTxtColor);
			View.SetLabelText(txt_effect_desc_next, string.Empty);
		}

		// 当前效果
		View.SetLabelText(txt_effect_desc_cur, cfg.effectDesc);

		// fillJianzhuExp, called after this, parses txt_cost, so it must stay after the cost label
		// is written above.
		View.SetLabelText(txt_desc, cfg.desc);
		
		//军团经验
		fillJianzhuExp();
		
		//LV xx
		View.SetLabelText(txt_level, "Lv " + cfg.level);
	}
	
	/// <summary>
	/// 军团建设经验
	/// </summary>
	private void fillJianzhuExp() {
		
		//当前经验信息
		JunTuanKeJi keji = Singleton<JunTuanMgr>.Instance.GetKeji(mType);
		int cfgId = Singleton<JunTuanMgr>.Instance.GetKejiId(mType, keji.level);
		JunTuanUpgradeCfg cfg = JunTuanUpgradeCfg.Get(cfgId);
		
		if (cfg.nextId == -1) {
			//最大等级
			View.SetLabelText(txt_exp, "0/0");
			View.SetProgressBar(pgsb_exp, 0f);
		} else {
			// The progress includes the pending spend: with exp 200, spend 120 and cfg.exp 500,
			// the bar is at 0.64 and the label reads 200, then "+120" in green, then "/500".
			string[] costArr = View.GetLabelText(txt_cost).Split('/');
			int yunyingCost = int.Parse(costArr[0]);
			int useJianling = yunyingCost;
			if (useJianling > 0) {
				View.SetProgressBar(pgsb_exp, (keji.exp + useJianling) * 1.0f / cfg.exp);
				View.SetLabelText(txt_exp, keji.exp + "[00ff00]+" + useJianling + "[ffffff]/" + cfg.exp);
			} else {
				View.SetProgressBar(pgsb_exp, keji.exp * 1.0f / cfg.exp);
				View.SetLabelText(txt_exp, keji.exp + "/" + cfg.exp);
			}
		}

	}

	private void OnUpgradeKeji(int type) {
		// Events for other technology types are ignored.
		if (type != mType) {
			return;
		}
		fillInfo();
	}

	private IEnumerator hideAnim() {
		m_main.transform.localScale = Vector3.one;
		yield return StartCoroutine(Utils.HidePopupWindow(m_main));
		Hide();
	}
	
	protected override void Awake() {
		base.Awake();
		m_main = transform.Find("m_main").gameObject;
		btn_close = transform.Find("m_main/btn_close").gameObject;
		btn_do = transform.Find("m_main/btn_do").gameObject;
		txt_effect_desc_cur = transform.Find("m_main/info/dangqianxiaoguo/txt_effect_desc_cur").gameObject;
		txt_effect_desc_next = transform.Find("m_main/info/xiaji/txt_effect_desc_next").gameObject;
		txt_desc = transform.Find("m_main/info/txt_desc").gameObject;
		m_icon = transform.Find("m_main/m_icon").gameObject;
		m_caption = transform.Find("m_main/shuaizhangziding/m_caption").gameObject;
		txt_cost = transform.Find("m_main/xuqiu/GameObject/txt_cost").gameObject;
		pgsb_exp = transform.Find("m_main/xuqiu/pgsb_exp").gameObject;
		txt_level = transform.Find("m_main/xuqiu/txt_level").gameObject;
		txt_exp = transform.Find("m_main/xuqiu/txt_exp").gameObject;
		ViewManager.GetInstance().addView(this);
	}
}
