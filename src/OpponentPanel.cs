/*
 * Dialog showing an opponent's name, power, formation and hero cards, with a button to fight them.
 * onShow fills the view from a ShowArg and, while shown, the panel listens for SReviewOpponentHero
 * replies. Clicking a card sends a review request carrying the hero id stored on that card, and
 * the reply opens HeroInfoPanel as a child view. The battle button first checks stamina. It then
 * sends an arena challenge or calls BiwuMgr for a challenge or revenge, depending on battleType.
 */
using System;
using UnityEngine;
using Net;
using Share;
using formation.msg;
using arena.msg;
using battlelogic;

public class OpponentPanel : View
{
	public class ShowArg
	{
		public enum BattleType
		{
			JJC, 				//竞技场
			BIWU_CHALLEAGE, 	//(PVP,按天)比武系统的挑战
			BIWU_REVENGE, 		//(PVP,按天)比武系统的复仇
		}
		
		public Player player;
		public BattleType battleType;
	}
	
	ShowArg showArg;
	
	// 关闭窗口按钮
	GameObject btn_close;
	// 进攻按钮
	GameObject btn_battle;
	// 阵容英雄
	GameObject[] m_cards;
	GameObject m_cardsObj;
	GHeroCard grp_card1;
	GHeroCard grp_card2;
	GHeroCard grp_card3;
	GHeroCard grp_card4;
	// 阵型名
	GameObject txt_formName;
	// 昵称
	GameObject txt_name;
	// 战力
	GameObject txt_zhanli;
	// 模板
	GameObject m_mask;

	protected override void onInit() 
	{
		layer = LAYER_DIALOG;
		
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(btn_battle).onClick = OnClickBattle;
	}
	protected override void onDestroy()
	{
	}
	protected override void onShow(object param = null, Type childView = null)
	{
		// With no param and no child view the panel hides itself; with a child view and no param
		// the earlier contents stay.
		if (param != null)
		{
			showArg = param as ShowArg;
			ShowAll();
		}
		else if (childView == null)
		{
			Hide();
		}

		// Paired with the removal in onHide, so the reply handler is attached while the panel is
		// shown.
		arena.msg.SReviewOpponentHero.handler += OnSReviewOpponentHero;
	}
	protected override void onHide(Type childView = null)
	{
		arena.msg.SReviewOpponentHero.handler -= OnSReviewOpponentHero;
	}
	
	void OnClickClose(GameObject go)
	{
		Hide();
	}
	
	void OnClickBattle(GameObject go)
	{
		//耐力不足时购买耐力
		if (Singleton<RoleMgr>.Instance.Naili < cfg.Consts.TIAN_TI_NAILI)
		{
			Utils.BuyNaili();
			return;
		}
		
		if (showArg.battleType == ShowArg.BattleType.JJC)
		{
			//进入战斗
			arena.msg.CChallenge cmsg = new arena.msg.CChallenge();
			cmsg.rank = showArg.player.rank;
			// The expected reply is SBattleStart, and the battle context type is set just after
			// sending.
			OnlineMgr.Ins.Send(cmsg, typeof(battle.msg.SBattleStart));
			Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.JJC;
		}
		else if (showArg.battleType == ShowArg.BattleType.BIWU_CHALLEAGE)
		{
			// Challenge and revenge differ only in the flag passed to BiwuMgr.
			Singleton<BiwuMgr>.Instance.Challenge(showArg.player.roleId, false);
		}
		else if (showArg.battleType == ShowArg.BattleType.BIWU_REVENGE)
		{
			Singleton<BiwuMgr>.Instance.Challenge(showArg.player.roleId, true);
		}
	}
	
	void OnSReviewOpponentHero(arena.msg.SReviewOpponentHero msg)
	{
		HeroInfo info = new HeroInfo(msg);
		ShowChildView<HeroInfoPanel>(-1, info);
	}
	
	/// <summary>
	/// 显示整个阵容
	/// </summary>
	void ShowAll()
	{
		SetLabelText(txt_name, showArg.player.name);
		SetLabelText(txt_zhanli, showArg.player.zhanli.ToString());
		cfg.FormationCfg exc = cfg.FormationCfg.Get(showArg.player.formId);
		SetLabelText(txt_formName, exc.name);
		
		// Cards beyond the troop count are hidden; with 4 cards and 3 troops, cards 0-2 are filled
		// and card 3 is hidden.
		for (int i = 0; i < m_cards.Length; i++)
		{
			if (i < showArg.player.troops.Count)
			{//现有的兵
				m_cards[i].SetActive(true);
				Troop troop = showArg.player.troops[i];
				HeroInfo info = new HeroInfo(troop.heroTypeId, troop.level, troop.evolveLevel);
				GHeroCard cmp = m_cards[i].GetComponent<GHeroCard>();
				Utils.FillHeroCard(cmp, info, false);
				// The hero id is attached to the card image so OnClickHero can read it back.
				UIContext.Attach(cmp.m_cardImg, troop.heroId);
				UIEventListener.Get(cmp.m_cardImg).onClick = OnClickHero;
			}
			else
			{//空格子
				m_cards[i].SetActive(false);
			}
		}
	}

	void OnClickHero(GameObject go)
	{
		CReviewOpponentHero msg = new CReviewOpponentHero();
		msg.opponentId = showArg.player.roleId;
		// Reads back the long hero id attached to this card image in ShowAll.
		msg.heroId = UIContext.Get<long>(go);
		OnlineMgr.Ins.Send(msg, typeof(arena.msg.SReviewOpponentHero));
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		btn_close = transform.Find ("btn_close").gameObject;
		btn_battle = transform.Find ("btn_battle").gameObject;
		// ShowAll iterates this array from the UIGameObjectList, not the grp_card fields.
		m_cards = transform.Find ("m_cards").gameObject.GetComponent<UIGameObjectList>().objects;
		m_cardsObj = transform.Find ("m_cards").gameObject;
		grp_card1 = View.AddComponentIfNotExist<GHeroCard>(transform.Find ("m_cards/grp_card1").gameObject);
		grp_card2 = View.AddComponentIfNotExist<GHeroCard>(transform.Find ("m_cards/grp_card2").gameObject);
		grp_card3 = View.AddComponentIfNotExist<GHeroCard>(transform.Find ("m_cards/grp_card3").gameObject);
		grp_card4 = View.AddComponentIfNotExist<GHeroCard>(transform.Find ("m_cards/grp_card4").gameObject);
		txt_formName = transform.Find ("form/txt_formName").gameObject;
		txt_name = transform.Find ("title/txt_name").gameObject;
		txt_zhanli = transform.Find ("zhanli/txt_zhanli").gameObject;
		m_mask = transform.Find ("m_mask").gameObject;
		// Registers the panel with ViewManager after its widgets are found.
		ViewManager.GetInstance ().addView (this);
	}
}
