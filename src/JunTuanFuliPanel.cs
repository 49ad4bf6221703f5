/*
 * Shows a popup for claiming one of two legion welfare rewards, chosen by an int passed to onShow:
 * 0 uses the m_kaiken group and its config ids, 1 uses m_duanzao. fillInfo writes the rewards and
 * costs of the ordinary option (mId1) and the premium option (mId2) from JunTuanFuliCfg, coloring
 * any cost the player cannot pay red. Each button runs check against money, wuzi, yuanbao,
 * remaining count and cooldown before asking JunTuanMgr for the reward. The OnGetFuli event,
 * subscribed only while the panel is shown, then opens GeneralRewardPanel. Update redraws the
 * buttons and the cooldown timer once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using juntuan.msg;
using packages.msg;
using cfg;

/// <summary>
/// 军团福利
/// </summary>
public class JunTuanFuliPanel : View {
	
	/// <summary>
	/// Text ids handed to AlertBox.Show, one for each way check can fail.
	/// </summary>
	private const int TXT_NO_ENOUTH_MONEY = 1231;
	private const int TXT_NO_ENOUTH_WUZI = 1232;
	private const int TXT_NO_CHANCE_LEFT = 1233;
	private const int TXT_CD_NOT_UP = 1234;

	/// <summary>
	/// mType selects the reward group (0 or 1), and fillInfo sets mId1 and mId2 to that group's
	/// ordinary and premium config ids; check and the click handlers rely on fillInfo having run
	/// first.
	/// </summary>
	private int mType;
	private int mId1;
	private int mId2;
	/// <summary>
	/// Time of the last Update refresh, used to limit the refresh to one pass per second.
	/// </summary>
	private float mLastTime;
	/// <summary>
	/// Set while the close animation runs so that repeated close clicks do not start it again;
	/// onShow clears it.
	/// </summary>
	private bool mHiding;

	private Color mInitTextColor;

	private GameObject m_main;
	private GameObject btn_close;
	private GGetJunTuanFuli m_duanzao;
	private GGetJunTuanFuli m_kaiken;

	public JunTuanFuliPanel() {
	}

	protected override void onInit() {
		layer = LAYER_DIALOG;
		
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(m_kaiken.btn_do_1).onClick = OnClickKaiken1;
		UIEventListener.Get(m_kaiken.btn_do_2).onClick = OnClickKaiken2;
		UIEventListener.Get(m_duanzao.btn_do_1).onClick = OnClickDuanzao1;
		UIEventListener.Get(m_duanzao.btn_do_2).onClick = OnClickDuanzao2;

		// The starting color of a cost label is kept so fillInfo can restore it after that cost
		// was shown red.
		mInitTextColor = m_kaiken.txt_money_cost_1.GetComponent<UILabel>().color;

	}

	protected override void onDestroy() {

	}

	protected override void onShow(object param=null, System.Type childView=null) {
		// onHide removes this handler again, so a granted reward opens the reward panel only while
		// this panel is shown.
		JunTuanEvent.OnGetFuli += OnGetFuli;
		if (param == null) {
			Hide();
			return;
		}
		// The parameter must be a boxed int, and fillInfo handles only 0 and 1.
		mType = (int)param;
		fillInfo();
		m_main.transform.localScale = Vector3.one;
		StartCoroutine(Utils.ShowPopupWindow(m_main));
		mHiding = false;
	}

	protected override void onHide(System.Type childView=null) {
		JunTuanEvent.OnGetFuli -= OnGetFuli;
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
		StartCoroutine(hideAnim());
	}

	private void OnClickKaiken1(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		if (!check(mId1)) {
			return;
		}
		// The four handlers differ only in the constant id they send; the check runs against mId1
		// or mId2 of the group currently shown.
		Singleton<JunTuanMgr>.Instance.GetFuli(Consts.KAIKEN_PUTONG_ID);
	}

	private void OnClickKaiken2(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		if (!check(mId2)) {
			return;
		}
		Singleton<JunTuanMgr>.Instance.GetFuli(Consts.KAIKEN_JINGLIANG_ID);
	}

	private void OnClickDuanzao1(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		if (!check(mId1)) {
			return;
		}
		Singleton<JunTuanMgr>.Instance.GetFuli(Consts.DUANZAO_PUTONG_ID);
	}

	private void OnClickDuanzao2(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		if (!check(mId2)) {
			return;
		}
		Singleton<JunTuanMgr>.Instance.GetFuli(Consts.DUANZAO_JINGLIANG_ID);
	}

	private bool check(int id) {
		// Both configs are read up front. In the ordinary config, consume[0] is money and
		// consume[1] is wuzi; in the premium config, consume[0] is yuanbao. Each config therefore
		// needs at least those entries.
		JunTuanFuliCfg cfg1 = JunTuanFuliCfg.Get(mId1);
		JunTuanFuliCfg cfg2 = JunTuanFuliCfg.Get(mId2);
		long curMoney = Singleton<RoleMgr>.Instance.Money;
		int curRmb = Singleton<RoleMgr>.Instance.Yuanbao;
		int curWuzi = Singleton<JunTuanMgr>.Instance.WuziAmount;
		int needMoney = cfg1.consume[0].num;
		int needWuzi1 = cfg1.consume[1].num;
		int needRmb = cfg2.consume[0].num;

		if (id == mId1) {
			//普通
			if (needMoney > curMoney) {
				AlertBox.Show(TXT_NO_ENOUTH_MONEY);
				return false;
			}
			if (needWuzi1 > curWuzi) {
				AlertBox.Show(TXT_NO_ENOUTH_WUZI);
				return false;
			}
		} else if (id == mId2) {
			//精良
			if (needRmb > curRmb) {
				// A premium attempt without enough yuanbao opens the recharge flow instead of
				// showing an alert.
				StartCoroutine(Utils.Recharge(typeof(JunTuanFuliPanel)));
				return false;
			}
		}

		// The remaining count and the cooldown belong to the group (mType), so both options share
		// them.
		FuliInfo fuliInfo = Singleton<JunTuanMgr>.Instance.GetFuliInfo(mType);
		if (fuliInfo.num <= 0) {
			AlertBox.Show(TXT_NO_CHANCE_LEFT);
			return false;
		}

		// fuliInfo.time is compared with seconds since startup. For example, time 130 at
		// realtimeSinceStartup 100.7 gives leftSec 30, so the alert shows the clock string for
		// 30000 ms with its first three characters removed.
		int leftSec = fuliInfo.time - (int)Time.realtimeSinceStartup;
		if (leftSec > 0) {
			string timeStr = Utils.GetClockTime(leftSec * 1000);
			timeStr = timeStr.Substring(3);
			AlertBox.Show(TXT_CD_NOT_UP, timeStr);
			return false;
		}

		return true;
	}

	private void fillInfo() {
		GGetJunTuanFuli ui = null;
		switch (mType) {
		case 0:
			//开垦福利
			m_duanzao.gameObject.SetActive(false);
			m_kaiken.gameObject.SetActive(true);
			mId1 = Consts.KAIKEN_PUTONG_ID;
			mId2 = Consts.KAIKEN_JINGLIANG_ID;
			ui = m_kaiken;
			break;

		case 1:
			//锻造福利
			m_duanzao.gameObject.SetActive(true);
			m_kaiken.gameObject.SetActive(false);
			mId1 = Consts.DUANZAO_PUTONG_ID;
			mId2 = Consts.DUANZAO_JINGLIANG_ID;
			ui = m_duanzao;
			break;
		}

		// Any mType other than 0 or 1 leaves ui null, and nothing is filled.
		if (!ui) {
			return;
		}

		JunTuanFuliCfg cfg1 = JunTuanFuliCfg.Get(mId1);
		JunTuanFuliCfg cfg2 = JunTuanFuliCfg.Get(mId2);

		//output
		switch (mType) {
		case 0:
			//开垦福利
			View.SetLabelText(ui.txt_main_get_1, cfg1.dropJunliang.ToString());
			View.SetLabelText(ui.txt_main_get_2, cfg2.dropJunliang.ToString());
			break;

		case 1:
			//锻造福利
			View.SetLabelText(ui.txt_main_get_1, cfg1.dropJingtie.ToString());
			View.SetLabelText(ui.txt_main_get_2, cfg2.dropJingtie.ToString());
			break;
		}


		//get pay info
		long curMoney = Singleton<RoleMgr>.Instance.Money;
		int curRmb = Singleton<RoleMgr>.Instance.Yuanbao;
		int curWuzi = Singleton<JunTuanMgr>.Instance.WuziAmount;
		int needMoney = cfg1.consume[0].num;
		int needWuzi = cfg1.consume[1].num;
		int needRmb = cfg2.consume[0].num;
			
		// A cost label turns red when the amount held is below the amount needed, for example 500
		// money needed with 300 held.
		View.SetLabelText(ui.txt_money_cost_1, needMoney.ToString(), curMoney >= needMoney ? mInitTextColor : Color.red);
		View.SetLabelText(ui.txt_wuzi_cost_1, needWuzi.ToString(), curWuzi >= needWuzi ? mInitTextColor : Color.red);
		View.SetLabelText(ui.txt_rmb_cost_2, needRmb.ToString(), curRmb >= needRmb ? mInitTextColor : Color.red);
		// The premium option also shows the juntuanMaterial it yields.
		View.SetLabelText(ui.txt_wuzi_get_2, cfg2.juntuanMaterial.ToString());

	}

	private void OnGetFuli(int fuliId) {
		// Builds a drop summary holding only the positive rewards of the granted config and shows
		// it in GeneralRewardPanel.
		JunTuanFuliCfg cfg = JunTuanFuliCfg.Get(fuliId);
		DropDetail detail = new DropDetail();
		if (cfg.dropJunliang > 0) {
			detail.dropProps[1] = cfg.dropJunliang;
		}
		if (cfg.dropJingtie > 0) {
			detail.dropItems[Consts.ITEM_JINGTIE_ID] = cfg.dropJingtie;
		}
		if (cfg.juntuanMaterial > 0) {
			detail.dropProps[16] = cfg.juntuanMaterial;
		}
		GeneralRewardPanel.RewardContext ctx = new GeneralRewardPanel.RewardContext();
		ctx.dropDetail = detail;
		ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, ctx, false);
	}

	private void Update() {
		// The rest of the method runs at most once per second.
		if (Time.realtimeSinceStartup - mLastTime < 1) {
			return;
		}
		mLastTime = Time.realtimeSinceStartup;

		GGetJunTuanFuli ui = null;
		switch (mType) {
		case 0:
			ui = m_kaiken;
			break;

		case 1:
			ui = m_duanzao;
			break;
		}

		if (!ui) {
			return;
		}

		// Both buttons are made visible first and hidden again when no chances remain or a
		// cooldown is running, so their state follows JunTuanMgr without extra flags.
		ui.btn_do_1.SetActive(true);
		ui.btn_do_2.SetActive(true);
		ui.m_time_left.SetActive(false);

		FuliInfo fuliInfo = Singleton<JunTuanMgr>.Instance.GetFuliInfo(mType);
		if (fuliInfo.num <= 0) {
			ui.btn_do_1.SetActive(false);
			ui.btn_do_2.SetActive(false);
			return;
		}

		int leftSec = fuliInfo.time - (int)Time.realtimeSinceStartup;
		if (leftSec > 0) {
			ui.btn_do_1.SetActive(false);
			ui.btn_do_2.SetActive(false);
			ui.m_time_left.SetActive(true);
			string timeStr = Utils.GetClockTime(leftSec * 1000);
			timeStr = timeStr.Substring(3);
			View.SetLabelText(ui.txt_time_left, timeStr);
		}


	}

	private IEnumerator hideAnim() {
		m_main.transform.localScale = Vector3.one;
		// Hide is called only after the hide animation has finished.
		yield return StartCoroutine(Utils.HidePopupWindow(m_main));
		Hide();
	}

	protected override void Awake() {
		base.Awake();
		// Child objects are found by fixed hierarchy paths, so renaming a node in the prefab
		// breaks these lookups.
		m_main = transform.Find("m_main").gameObject;
		btn_close = transform.Find("m_main/btn_close").gameObject;
		m_duanzao = View.AddComponentIfNotExist<GGetJunTuanFuli>(transform.Find("m_main/m_duanzao").gameObject);
		m_kaiken = View.AddComponentIfNotExist<GGetJunTuanFuli>(transform.Find("m_main/m_kaiken").gameObject);
		ViewManager.GetInstance().addView(this);
	}

}
