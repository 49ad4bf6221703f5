/*
 * Shows a modal panel for one hero: a card with its portrait on the left and a tabbed info area on
 * the right with three tabs for stats and skills, links (jiban) and equipment. Awake resolves
 * every child object by its hierarchy path, and onInit then wires the click handlers and works out
 * the zoom factor for the full-size card image. Each onShow takes a HeroInfo, fills the card,
 * links, stats, skills and equipment from config tables and HeroMgr, then runs the anim coroutine.
 * That coroutine slides the two halves apart and only afterwards lets the background mask close
 * the panel. The mBigCardScaling flag is shared by the two zoom coroutines and their click
 * handlers so that only one zoom tween runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using battlelogic;

public class HeroInfoPanel : View
{
	private const float SCALE_DURATION = 0.3f; 		//动画持续时间
	private const int SCREEN_DEFAULT_WIDTH = 960; 	//实际屏幕宽度设定不小于最人状态
	private const int SCREEN_DEFAULT_HEIGHT = 640;	//实际屏幕高度设定不小于最人状态
	//文本常量
	const int TXT_BINGLI_LABEL = 97;		//{value}兵力
	const int TXT_WULI_LABEL = 98;			//{value}物力
	const int TXT_ZHILI_LABEL = 99;			//{value}智力
	//HeroInfo帮助类
	private HeroInfo mHeroInfo = null;								//英雄信息
	private bool mHasJiban = false;									//英雄是否有连携
	/// <summary>
	/// Set once in onInit from the screen aspect and the big image's size; scaleToBig tweens the
	/// image up to this uniform scale.
	/// </summary>
	private float mScale = 1.0f;									//卡牌大图放大的倍数
	/// <summary>
	/// Captured in onInit before any tween moves the image, so scaleToSmall always returns it to
	/// its layout position.
	/// </summary>
	private Vector3 mBigCardInitPos;								//卡牌大图的原位置,用于还原
	/// <summary>
	/// True while a zoom coroutine runs; both card click handlers ignore clicks until it clears
	/// after SCALE_DURATION.
	/// </summary>
	private bool mBigCardScaling = false;							//卡牌大图是否正在动画中

	//下面是自动生成的代码，请勿修人

	private	GameObject		m_card_big_pic						= null;
	private	GameObject		m_mask								= null;
	private	GameObject		m_info								= null;
	private	GameObject		m_equip_info						= null;
	private	GameObject		m_equip_prop						= null;
	private	GameObject		txt_equip_desc						= null;
	private	GameObject		txt_equip_name						= null;
	private	GameObject[]	m_equip_props						= null;
	private	GameObject		m_equip_propsObj					= null;
	private	GEquipProp		grp_attribute_1						= null;
	private	GEquipProp		grp_attribute_2						= null;
	private	GEquipIconWithFrame		m_equip_icon_with_frame				= null;
	private	GEquipIconWithFrame		m_shuji								= null;
	private	GEquipIconWithFrame		m_wuqi								= null;
	private	GEquipIconWithFrame		m_bingfu							= null;
	private	GEquipIconWithFrame		m_zuoqi								= null;
	private	GameObject		m_prop								= null;
	private	GameObject		txt_evolve							= null;
	private	GameObject		txt_zhanli							= null;
	private	GameObject		txt_wuli_plus						= null;
	private	GameObject		txt_bingli_plus						= null;
	private	GameObject		txt_zhili_plus						= null;
	private	GameObject		txt_bingzhong						= null;
	private	GameObject		txt_bingli							= null;
	private	GameObject		txt_wuli							= null;
	private	GameObject		txt_zhili							= null;
	private	GameObject[]	m_skills							= null;
	private	GameObject		m_skillsObj							= null;
	private	GHeroInfoSkill		grp_skill_1							= null;
	private	GHeroInfoSkill		grp_skill_2							= null;
	private	GHeroInfoSkill		grp_skill_3							= null;
	private	GHeroInfoSkill		grp_skill_4							= null;
	private	GameObject		m_skill_info						= null;
	private	GameObject		txt_skill_desc						= null;
	private	GameObject		txt_skill_type						= null;
	private	GameObject		txt_skill_level						= null;
	private	GameObject		txt_skill_name						= null;
	private	GameObject		txt_desc							= null;
	private	GameObject[]	m_jibans							= null;
	private	GameObject		m_jibansObj							= null;
	private	GHeroInfoJiban		grp_jiban_1							= null;
	private	GHeroInfoJiban		grp_jiban_2							= null;
	private	GHeroInfoJiban		grp_jiban_3							= null;
	private	GHeroInfoJiban		grp_jiban_4							= null;
	private	GameObject		ckb_equip							= null;
	private	GameObject		ckb_prop							= null;
	private	GameObject		ckb_jiban							= null;
	private	GHeroInfoCard		m_card								= null;

	// Use this for initialization
	protected override void onInit()
	{
		// Wires click handlers once, using the objects that Awake looked up, so Awake's lookups
		// must already have filled these fields.
		this.layer = LAYER_TOP_DIALOG;

		foreach (var gobj in m_skills) {
			UIEventListener.Get(gobj).onClick = OnClickSkill;
		}
		UIEventListener.Get(m_skill_info).onClick = OnClickSkillInfo;

		UIEventListener.Get(ckb_prop).onClick = OnClickCkbProp;
		UIEventListener.Get(ckb_jiban).onClick = OnClickCkbJiban;
		UIEventListener.Get(ckb_equip).onClick = OnClickCkbEquip;

		UIEventListener.Get(m_card.m_card_pic).onClick = OnClickCardPic;//角色大图	

		UIEventListener.Get(m_card_big_pic).onClick = OnClickCardBigPic;

		// Stored before any zoom happens; the small position is the target that scaleToSmall
		// tweens back to.
		this.mBigCardInitPos = m_card_big_pic.transform.localPosition;
		UIImage sprite = m_card_big_pic.GetComponent<UIImage>();
		float srate = 1.5f;
		// scaleToBig rotates the image 90 degrees, so its width ends up along the screen's height.
		// On screens wider than 3:2, the width is scaled to 640; otherwise the height is scaled to
		// 960. Example: a 1136x640 screen gives a ratio of about 1.78, so with a sprite width of
		// 320 the scale is 640/320 = 2.
		if ((float)Screen.width / (float)Screen.height > srate) {
			this.mScale = 640f / sprite.width;	//宽为基准
		} else {
			this.mScale = 960f / sprite.height;	//高为基准
		}
	}

	protected override void onDestroy() {
	}

	protected override void onShow(object param = null, System.Type childView = null) {
		// The panel needs a HeroInfo to fill from; without one it hides right away and nothing
		// gets filled.
		if (param == null) {
			Hide();
			return;
		}

		// Cleared so that clicks on the card are accepted from the start of each show.
		this.mBigCardScaling = false;
		this.mHeroInfo = (HeroInfo)param;

		// Both halves restart at the center, so the springs started in anim move them outward from
		// the same point on every show.
		this.m_card.gameObject.transform.localPosition = Vector3.zero;
		m_info.transform.localPosition = Vector3.zero;

		// fillCard hides the big image; the remaining fills each show or hide their own slots, so
		// no state from the previous hero is left behind.
		this.fillCard();
		this.fillJiban();
		this.fillInfo();
		this.fillSkills ();
		this.fillEquip ();

		StartCoroutine (anim ());
	}

	protected System.Collections.IEnumerator anim()
	{
		// The info area stays hidden for SCALE_DURATION, then opens on the stats tab with its
		// checkbox set to match. OnClickCkbProp gets null so that no click sound plays.
		this.m_info.SetActive (false);
		yield return new WaitForSeconds(SCALE_DURATION);

		this.m_info.SetActive (true);

		View.SetCheckbox (this.ckb_prop, true);
		View.SetCheckbox (this.ckb_jiban, false);
		this.OnClickCkbProp (null);

		// Springs the card 155 units to the left and the info area 155 units to the right, both
		// with strength 15.
		SpringPosition.Begin(this.m_card.gameObject, new Vector3(-155f, 0, 0), 15.0f);
		SpringPosition.Begin(this.m_info, new Vector3(155f, 0, 0), 15.0f);

		yield return new WaitForSeconds(SCALE_DURATION);
		// The mask gets its close handler only once the entrance has played, so a click during the
		// opening animation cannot close the panel.
		UIEventListener.Get(m_mask).onClick = OnClosePanel;
	}

	protected override void onHide(System.Type childView = null) {
		// Removes the springs left over from anim so they cannot move the halves after onShow
		// resets them to the center. The portrait is cleared with an empty path.
		Object.DestroyImmediate (this.m_card.gameObject.GetComponent<SpringPosition>());
		Object.DestroyImmediate (this.m_info.GetComponent<SpringPosition>());
		View.SetImagePath (this.m_card.m_card_pic, string.Empty, false);
	}

	/**
	 * 填充卡牌信息
	 */
	private void fillCard() {
		// Looks up the hero's config by TypeId, then its model config for the images and its
		// troop-type config for the icon.
		GHeroInfoCard gHeroInfoCard = this.m_card;
		HeroInfo heroInfo = this.mHeroInfo;

		cfg.HeroCfg heroCfg = cfg.HeroCfg.Get (heroInfo.TypeId);
		cfg.HeroModelCfg heroModelCfg = cfg.HeroModelCfg.Get (heroCfg.modelId);

		View.SetLabelText (gHeroInfoCard.txt_name, heroInfo.Name);
		View.SetLabelText (gHeroInfoCard.txt_level, heroInfo.Level.ToString());
		cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get (heroCfg.bingZhongCfgId);
		View.SetUISpriteName (gHeroInfoCard.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);

		// The troop-class level text is still filled but kept inactive.
		gHeroInfoCard.txt_bingke_level.SetActive(false);
		View.SetLabelText (gHeroInfoCard.txt_bingke_level, cfg.BingKeCfg.Get (heroCfg.bingKe).levelDesc);

		View.SetUISpriteName (gHeroInfoCard.m_card_frame, HeroMgr.GetCardFrameName (heroCfg.quality));
		View.SetImagePath (gHeroInfoCard.m_card_bg, heroModelCfg.background, false);
		View.SetImagePath (gHeroInfoCard.m_card_pic, heroModelCfg.card, false);
		// The big zoom image uses the same card art as the small portrait and stays hidden until
		// the portrait is clicked.
		View.SetImagePath (this.m_card_big_pic, heroModelCfg.card, false);
		this.m_card_big_pic.SetActive (false);

		// Stars with an index up to and including the quality are shown. Example: quality 2 shows
		// stars 0, 1 and 2, and any others are hidden.
		for (int i = 0; i < gHeroInfoCard.m_stars.Length; i ++) {
			gHeroInfoCard.m_stars [i].SetActive ((i <= heroCfg.quality));
		}
	}

	private void fillInfo() {
		HeroInfo heroInfo = this.mHeroInfo;
		cfg.HeroCfg heroCfg = cfg.HeroCfg.Get (heroInfo.TypeId);

		View.SetLabelText (this.txt_bingli, heroInfo.Bingli.ToString());
		View.SetLabelText (this.txt_wuli, heroInfo.Wuli.ToString());
		View.SetLabelText (this.txt_zhili, heroInfo.Zhili.ToString());
		// Shown as the current evolve level, a slash, and the maximum from config, e.g. 3 followed
		// by /max.
		View.SetLabelText (this.txt_evolve, heroInfo.EvolveLevel + "/" + cfg.Consts.HERO_EVOLVE_MAX_LEVEL);
		View.SetLabelText (this.txt_desc, heroCfg.desc);
		View.SetLabelText (this.txt_zhanli, heroInfo.Zhanli.ToString());
		View.SetLabelText (this.txt_bingzhong, cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId).name);
		
		// getValueAdd index 2 feeds the bingli bonus, 0 feeds wuli and 1 feeds zhili. Only a
		// positive bonus shows, as "+5" for example; zero or a negative value leaves the label
		// empty.
		int bonus = this.mHeroInfo.getValueAdd(2);
		View.SetLabelText (this.txt_bingli_plus, bonus > 0 ? "+" + bonus : string.Empty);

		bonus = this.mHeroInfo.getValueAdd(0);
		View.SetLabelText (this.txt_wuli_plus, bonus > 0 ? "+" + bonus : string.Empty);

		bonus = this.mHeroInfo.getValueAdd(1);
		View.SetLabelText (this.txt_zhili_plus, bonus > 0 ? "+" + bonus : string.Empty);
	}

	private void fillSkills() {
		// The skill detail popup starts closed and opens only from OnClickSkill.
		m_skill_info.SetActive (false);

		// The first Skills.Count slots are filled and the rest hidden. Example: two skills with
		// four slots shows slots 0 and 1.
		for (int i = 0; i < m_skills.Length; i ++) {
			if (i < this.mHeroInfo.Skills.Count) {
				m_skills [i].SetActive (true);
				int skillTypeId = this.mHeroInfo.Skills [i];
				// Stores the skill id on the slot so that OnClickSkill can read it back from the
				// clicked object.
				UIContext.Attach (m_skills [i], skillTypeId);
				cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg (skillTypeId);
				GHeroInfoSkill gHeroInfoSkill = m_skills [i].GetComponent<GHeroInfoSkill> ();
				View.SetUISpriteName (gHeroInfoSkill.m_skill_icon, skillCfg.iconAtlas, skillCfg.iconSprite);
				View.SetLabelText (gHeroInfoSkill.txt_skill_level, skillCfg.level.ToString());
				View.SetLabelText (gHeroInfoSkill.txt_skill_name, skillCfg.name);
			} else {
				m_skills [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Reads the skill id that fillSkills attached to the clicked slot and fills the shared detail
	/// popup from HeroMgr's skill config.
	/// </summary>
	private void OnClickSkill(GameObject go)
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		m_skill_info.SetActive (true);
		int skillTypeId = UIContext.Get<int> (go);
		cfg.SkillCfg skillCfg = Singleton<HeroMgr>.Instance.GetSkillCfg (skillTypeId);
		m_skill_info.SetActive (true);
		View.SetLabelText (txt_skill_level, "lv " + skillCfg.level);
		View.SetLabelText (txt_skill_desc, skillCfg.desc);
		View.SetLabelText (txt_skill_name, skillCfg.name);
		View.SetLabelText (txt_skill_type, Singleton<HeroMgr>.Instance.GetSkillTypeStr (skillTypeId));
	}

	/// <summary>
	/// A click anywhere on the open detail popup closes it.
	/// </summary>
	private void OnClickSkillInfo(GameObject go)
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		m_skill_info.SetActive (false);
	}
	/**
	 * 关闭界面
	 */
	private void OnClosePanel(GameObject go)
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		// The handler is removed before hiding so that extra clicks cannot call Hide again; anim
		// assigns it again on the next show.
		UIEventListener.Get(m_mask).onClick = null;
		Hide ();
	}

	/// <summary>
	/// Each of the three tab handlers shows its own section and hides the other two. This one takes
	/// null from anim to skip the click sound.
	/// </summary>
	private void OnClickCkbProp(GameObject go) {
		if (go != null) {
			Singleton<AudioMgr>.Instance.PlayClickButton();
		}
		this.m_prop.SetActive (true);
		this.m_jibansObj.SetActive (false);
		this.m_equip_info.SetActive (false);
	}

	private void OnClickCkbJiban(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		this.m_prop.SetActive (false);
		this.m_jibansObj.SetActive (true);
		this.m_equip_info.SetActive (false);
	}

	private void OnClickCkbEquip(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		this.m_prop.SetActive (false);
		this.m_jibansObj.SetActive (false);
		this.m_equip_info.SetActive (true);
	}

	private void fillJiban() {
		// Reset before each fill so that a previous hero's link state does not carry over.
		this.mHasJiban = false;
		List<int> jibans = null;

		// The link ids are copied into a new list and sorted ascending, so the slots show links in
		// id order. A null or empty result hides every slot.
		var ids = Singleton<HeroMgr>.Instance.GetLianXie (mHeroInfo.TypeId);
		if (ids != null) {
			jibans = new List<int> (ids);
		}

		if (jibans != null) {
			jibans.Sort ();
			this.mHasJiban = jibans.Count > 0;
		}		
		if (!this.mHasJiban) {
			foreach (var obj in m_jibans) {
				obj.SetActive (false);
			}
			return;
		}

		// Link i fills slot i, and slots past the number of links are hidden; there is no data to
		// fill them, so the loop skips them.
		for (int i = 0; i < m_jibans.Length; i ++) {
			GameObject gobj = m_jibans [i];
			gobj.SetActive (i < jibans.Count);
			if (i >= jibans.Count) {
				continue;
			}
			GHeroInfoJiban gHeroInfoJiban = gobj.GetComponent<GHeroInfoJiban> ();
			cfg.HeroLianXieCfg lianXieCfg = cfg.HeroLianXieCfg.Get (jibans[i]);
			View.SetLabelText (gHeroInfoJiban.txt_jiban_name, lianXieCfg.name);
			View.SetLabelText (gHeroInfoJiban.txt_jiban_desc, lianXieCfg.desc + "\n" + lianXieCfg.effect);

			// Id 0 marks a hero the player does not own, so neither activation badge is shown.
			if (mHeroInfo.Id == 0) {//未拥有的英雄
				gHeroInfoJiban.m_activated_forever.SetActive (false);
				gHeroInfoJiban.m_activated_form.SetActive (false);
			} else {
				// When HeroMgr holds the hero, it works out the active links for the hero and
				// whether each one is permanent. A link that is active but not permanent shows the
				// formation badge instead.
				HeroInfo ownHeroInfo = Singleton<HeroMgr>.Instance.GetHero (mHeroInfo.Id);
				if (ownHeroInfo != null) {//拥有的英雄
					var hasLianxieIds = Singleton<HeroMgr>.Instance.GetLianXie (mHeroInfo.Id, null, null);
					if (hasLianxieIds.Contains (lianXieCfg.id)) {//拥有当前连携
						bool isForever = Singleton<HeroMgr>.Instance.IsActiveForever (mHeroInfo.Id, lianXieCfg.id);
						gHeroInfoJiban.m_activated_forever.SetActive (isForever);
						gHeroInfoJiban.m_activated_form.SetActive (!isForever);

					} else {//未拥有连携
						gHeroInfoJiban.m_activated_forever.SetActive (false);
						gHeroInfoJiban.m_activated_form.SetActive (false);
					}
				} else {
					// When HeroMgr has no hero with this id, the badges come from the forever and
					// formation link id lists carried on the given HeroInfo.
					gHeroInfoJiban.m_activated_forever.SetActive (mHeroInfo.ForeverLianXieIds.Contains(lianXieCfg.id));
					gHeroInfoJiban.m_activated_form.SetActive (mHeroInfo.FormLianXieIds.Contains(lianXieCfg.id));
				}
			}
		}
	}

	private void fillEquip(){
		// All four slots and the detail box start hidden; only the slots with an equipped item are
		// shown below.
		this.m_equip_prop.SetActive (false);
		this.m_wuqi.gameObject.SetActive(false);
		this.m_shuji.gameObject.SetActive(false);
		this.m_bingfu.gameObject.SetActive(false);
		this.m_zuoqi.gameObject.SetActive(false);

		foreach (var equip in mHeroInfo.HeroEquips) {
			cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get (equip.typeId);
			GEquipIconWithFrame gEquip = null;
			// Type 0 maps to the weapon slot, 1 to the book, 2 to the tally and 3 to the mount.
			// Any other type leaves gEquip null, and the item is skipped. A second item of the
			// same type fills the same slot again.
			switch (equipCfg.type) {
			case 0:	//武器
				gEquip = this.m_wuqi;
				break;
			case 1:	//书籍
				gEquip = this.m_shuji;
				break;
			case 2:	//兵符
				gEquip = this.m_bingfu;
				break;
			case 3:	//坐骑
				gEquip = this.m_zuoqi;
				break;
			}
			if (gEquip) {
				gEquip.gameObject.SetActive (true);
				fillEquipIconWithFrame(gEquip, equipCfg.id);
				// Attaches the HeroEquip record to the slot so that OnClickEquipGrid knows which
				// item and level was clicked.
				UIContext.Attach (gEquip.gameObject, equip);
				UIEventListener.Get (gEquip.gameObject).onClick = OnClickEquipGrid;
			}
		}
	}

	private void OnClickEquipGrid(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		this.m_equip_prop.SetActive(true);

		// Reads the item attached by fillEquip. Its stats for the current level come from
		// EquipmentMgr, and its name gets the quality color and a " +level" suffix when the level
		// is above zero.
		HeroInfo.HeroEquip equip = UIContext.Get<HeroInfo.HeroEquip> (go);
		cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get (equip.typeId);

		fillEquipIconWithFrame (this.m_equip_icon_with_frame, equip.typeId);

		int equipLevel = equip.level;
		int wuli = EquipmentMgr.GetWuli (equipCfg.id, equipLevel);
		int zhili = EquipmentMgr.GetZhili (equipCfg.id, equipLevel);
		int bingli = EquipmentMgr.GetBingli (equipCfg.id, equipLevel);

		// Positive stats fill the property rows in order bingli, wuli, zhili, packed from row 0.
		// Example: bingli 0, wuli 12, zhili 5 puts wuli in row 0 and zhili in row 1.
		int propIndex = 0;

		View.SetLabelText (this.txt_equip_name, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name + (equipLevel > 0 ? " +" + equipLevel : string.Empty));

		if (bingli > 0) {
			GameObject gobj = this.m_equip_props[propIndex];
			GEquipProp gEquipProp = gobj.GetComponent<GEquipProp>();
			gEquipProp.txt_label.SetActive(true);
			gEquipProp.txt_prop.SetActive(true);

			View.SetLabelText(gEquipProp.txt_label, Utils.GetString(TXT_BINGLI_LABEL));
			View.SetLabelText(gEquipProp.txt_prop, "+" + bingli);
			propIndex ++;
		}
		if (wuli > 0) {
			GameObject gobj = this.m_equip_props[propIndex];
			GEquipProp gEquipProp = gobj.GetComponent<GEquipProp>();
			gEquipProp.txt_label.SetActive(true);
			gEquipProp.txt_prop.SetActive(true);

			View.SetLabelText(gEquipProp.txt_label, Utils.GetString(TXT_WULI_LABEL));
			View.SetLabelText(gEquipProp.txt_prop, "+" + wuli);
			propIndex ++;
		}
		if (zhili > 0) {
			GameObject gobj = this.m_equip_props[propIndex];
			GEquipProp gEquipProp = gobj.GetComponent<GEquipProp>();
			gEquipProp.txt_label.SetActive(true);
			gEquipProp.txt_prop.SetActive(true);

			View.SetLabelText(gEquipProp.txt_label, Utils.GetString(TXT_ZHILI_LABEL));
			View.SetLabelText(gEquipProp.txt_prop, "+" + zhili);
			propIndex ++;
		}

		// Rows past the last stat filled have their label and value hidden, so old values from a
		// previous click do not show.
		for(int i = propIndex; i < this.m_equip_props.Length; i ++) {
			GameObject gobj = this.m_equip_props[i];
			GEquipProp gEquipProp = gobj.GetComponent<GEquipProp>();
			gEquipProp.txt_label.SetActive(false);
			gEquipProp.txt_prop.SetActive(false);
		}

		View.SetLabelText (this.txt_equip_desc, equipCfg.extraAttributeDesc);
	}

	/**
	 * 填充图标及图框信息
	 */
	private void fillEquipIconWithFrame(GEquipIconWithFrame gEquipIconWithFrame, int equipTypeId){
		// Fills the icon from the item config, and the frame sprite from the item's quality.
		cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);

		View.SetUISpriteName (gEquipIconWithFrame.m_equip_icon, equipCfg.atlas, equipCfg.picPath);
		View.SetUISpriteName (gEquipIconWithFrame.m_equip_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
	
	}

	/// <summary>
	/// Both card click handlers return while a zoom runs, so a tween that has already started is
	/// not restarted halfway.
	/// </summary>
	private void OnClickCardPic(GameObject go) {
		if (this.mBigCardScaling) {
			return;
		}

		Singleton<AudioMgr>.Instance.PlayClickButton();
		StartCoroutine (this.scaleToBig ());	
	}

	private void OnClickCardBigPic(GameObject go) {
		if (this.mBigCardScaling) {
			return;
		}
		Singleton<AudioMgr>.Instance.PlayClickButton();
		StartCoroutine (this.scaleToSmall ());
	}

	/// <summary>
	/// Shows the big image, then over SCALE_DURATION rotates it 90 degrees about z, moves it to the
	/// center and scales it to mScale. The flag clears once the wait ends.
	/// </summary>
	private System.Collections.IEnumerator scaleToBig()	{
		this.mBigCardScaling = true;
		UIImage uiImage = this.m_card_big_pic.GetComponent<UIImage> ();
		this.m_card_big_pic.SetActive (true);
		TweenRotation.Begin(this.m_card_big_pic, SCALE_DURATION, Quaternion.Euler(0, 0, 90));
		TweenPosition.Begin(this.m_card_big_pic, SCALE_DURATION, Vector3.zero);
		TweenScale.Begin(this.m_card_big_pic, SCALE_DURATION, this.mScale * Vector3.one);
		yield return new WaitForSeconds (SCALE_DURATION);
		this.mBigCardScaling = false;
	}

	/// <summary>
	/// Reverses the zoom to the saved position, no rotation and unit scale. The image is hidden
	/// only after the tween time has passed, so the shrink stays visible.
	/// </summary>
	private System.Collections.IEnumerator scaleToSmall() {
		this.mBigCardScaling = true;
		UIImage uiImage = this.m_card_big_pic.GetComponent<UIImage> ();
		TweenRotation.Begin(this.m_card_big_pic, SCALE_DURATION, Quaternion.identity);
		TweenPosition.Begin(this.m_card_big_pic, SCALE_DURATION, this.mBigCardInitPos);	
		TweenScale.Begin(this.m_card_big_pic, SCALE_DURATION, Vector3.one);
		yield return new WaitForSeconds (SCALE_DURATION);
		this.mBigCardScaling = false;
		this.m_card_big_pic.SetActive (false);
	}

	protected override void Awake() {
		// Each child is found by its path under this transform, so a renamed or moved child in the
		// prefab makes the lookup return null. The arrays come from each list object's
		// UIGameObjectList. Group objects get their helper component added if they lack it.
		base.Awake();
		m_card_big_pic = transform.Find("m_card_big_pic").gameObject;
		m_mask = transform.Find("m_mask").gameObject;
		m_info = transform.Find("m_info").gameObject;
		m_equip_info = transform.Find("m_info/m_equip_info").gameObject;
		m_equip_prop = transform.Find("m_info/m_equip_info/m_equip_prop").gameObject;
		txt_equip_desc = transform.Find("m_info/m_equip_info/m_equip_prop/desc/txt_equip_desc").gameObject;
		txt_equip_name = transform.Find("m_info/m_equip_info/m_equip_prop/name/txt_equip_name").gameObject;
		m_equip_props = transform.Find("m_info/m_equip_info/m_equip_prop/m_equip_props").gameObject.GetComponent<UIGameObjectList>().objects;
		m_equip_propsObj = transform.Find("m_info/m_equip_info/m_equip_prop/m_equip_props").gameObject;
		grp_attribute_1 = View.AddComponentIfNotExist<GEquipProp>(transform.Find("m_info/m_equip_info/m_equip_prop/m_equip_props/grp_attribute_1").gameObject);
		grp_attribute_2 = View.AddComponentIfNotExist<GEquipProp>(transform.Find("m_info/m_equip_info/m_equip_prop/m_equip_props/grp_attribute_2").gameObject);
		m_equip_icon_with_frame = View.AddComponentIfNotExist<GEquipIconWithFrame>(transform.Find("m_info/m_equip_info/m_equip_prop/m_equip_icon_with_frame").gameObject);
		m_shuji = View.AddComponentIfNotExist<GEquipIconWithFrame>(transform.Find("m_info/m_equip_info/equips/m_shuji").gameObject);
		m_wuqi = View.AddComponentIfNotExist<GEquipIconWithFrame>(transform.Find("m_info/m_equip_info/equips/m_wuqi").gameObject);
		m_bingfu = View.AddComponentIfNotExist<GEquipIconWithFrame>(transform.Find("m_info/m_equip_info/equips/m_bingfu").gameObject);
		m_zuoqi = View.AddComponentIfNotExist<GEquipIconWithFrame>(transform.Find("m_info/m_equip_info/equips/m_zuoqi").gameObject);
		m_prop = transform.Find("m_info/m_prop").gameObject;
		txt_evolve = transform.Find("m_info/m_prop/herobasic/evolve/txt_evolve").gameObject;
		txt_zhanli = transform.Find("m_info/m_prop/herobasic/heropower/txt_zhanli").gameObject;
		txt_wuli_plus = transform.Find("m_info/m_prop/herobasic/txt_wuli_plus").gameObject;
		txt_bingli_plus = transform.Find("m_info/m_prop/herobasic/txt_bingli_plus").gameObject;
		txt_zhili_plus = transform.Find("m_info/m_prop/herobasic/txt_zhili_plus").gameObject;
		txt_bingzhong = transform.Find("m_info/m_prop/herobasic/txt_bingzhong").gameObject;
		txt_bingli = transform.Find("m_info/m_prop/herobasic/txt_bingli").gameObject;
		txt_wuli = transform.Find("m_info/m_prop/herobasic/txt_wuli").gameObject;
		txt_zhili = transform.Find("m_info/m_prop/herobasic/txt_zhili").gameObject;
		m_skills = transform.Find("m_info/m_prop/heroskill/m_skills").gameObject.GetComponent<UIGameObjectList>().objects;
		m_skillsObj = transform.Find("m_info/m_prop/heroskill/m_skills").gameObject;
		grp_skill_1 = View.AddComponentIfNotExist<GHeroInfoSkill>(transform.Find("m_info/m_prop/heroskill/m_skills/grp_skill_1").gameObject);
		grp_skill_2 = View.AddComponentIfNotExist<GHeroInfoSkill>(transform.Find("m_info/m_prop/heroskill/m_skills/grp_skill_2").gameObject);
		grp_skill_3 = View.AddComponentIfNotExist<GHeroInfoSkill>(transform.Find("m_info/m_prop/heroskill/m_skills/grp_skill_3").gameObject);
		grp_skill_4 = View.AddComponentIfNotExist<GHeroInfoSkill>(transform.Find("m_info/m_prop/heroskill/m_skills/grp_skill_4").gameObject);
		m_skill_info = transform.Find("m_info/m_prop/heroskill/m_skill_info").gameObject;
		txt_skill_desc = transform.Find("m_info/m_prop/heroskill/m_skill_info/skillinfo/txt_skill_desc").gameObject;
		txt_skill_type = transform.Find("m_info/m_prop/heroskill/m_skill_info/skillinfo/txt_skill_type").gameObject;
		txt_skill_level = transform.Find("m_info/m_prop/heroskill/m_skill_info/skillinfo/txt_skill_level").gameObject;
		txt_skill_name = transform.Find("m_info/m_prop/heroskill/m_skill_info/skillinfo/txt_skill_name").gameObject;
		txt_desc = transform.Find("m_info/heroinfo/txt_desc").gameObject;
		m_jibans = transform.Find("m_info/m_jibans").gameObject.GetComponent<UIGameObjectList>().objects;
		m_jibansObj = transform.Find("m_info/m_jibans").gameObject;
		grp_jiban_1 = View.AddComponentIfNotExist<GHeroInfoJiban>(transform.Find("m_info/m_jibans/grp_jiban_1").gameObject);
		grp_jiban_2 = View.AddComponentIfNotExist<GHeroInfoJiban>(transform.Find("m_info/m_jibans/grp_jiban_2").gameObject);
		grp_jiban_3 = View.AddComponentIfNotExist<GHeroInfoJiban>(transform.Find("m_info/m_jibans/grp_jiban_3").gameObject);
		grp_jiban_4 = View.AddComponentIfNotExist<GHeroInfoJiban>(transform.Find("m_info/m_jibans/grp_jiban_4").gameObject);
		ckb_equip = transform.Find("m_info/type_select/tag/ckb_equip").gameObject;
		ckb_prop = transform.Find("m_info/type_select/tag/ckb_prop").gameObject;
		ckb_jiban = transform.Find("m_info/type_select/tag/ckb_jiban").gameObject;
		m_card = View.AddComponentIfNotExist<GHeroInfoCard>(transform.Find("m_card").gameObject);

		// Registers the panel with ViewManager once its references are resolved.
		ViewManager.GetInstance().addView(this);
	}
}
