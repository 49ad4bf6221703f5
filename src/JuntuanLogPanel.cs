/*
 * Shows one of two record logs fetched from the server, chosen by the Function value passed to
 * onShow. onShow switches the header and asks JunTuanMgr for the matching records, then the panel
 * waits for OnGetJiansheRecord or OnGetFuliRecord. Both handlers rebuild the whole list through
 * fillLogs, which makes one cell per record and gets its text from getLog using config lookups.
 * The event handlers are attached in onShow and detached in onHide.
 */
using UnityEngine;
using System;

public class JuntuanLogPanel : View {

	/// <summary>
	/// Passed boxed as the onShow param; each value picks the header object, the record list and
	/// the text format.
	/// </summary>
	public enum Function
	{
		jianshe,
		fuli
	}

	const int TXT_FULI_RECORD = 1242;
	const int TXT_JIANSHE_RECORD_WITHOUT_LEVEL_UP = 1243;
	const int TXT_JIANSHE_RECORD_WITH_LEVEL_UP = 1244;
	const int TXT_FULI_REWARD_JUNLIANG_NAME = 1245;
	const int TXT_FULI_REWARD_JINGTIE_NAME  = 1246;



	/// <summary>
	/// Set in onShow and read by fillLogs and getLog to decide which record list and format they
	/// use.
	/// </summary>
	private Function mFunction;
	
	//! autogen begin
	private GameObject m_log_jianshe;
	private GameObject m_log_fuli;
	private GameObject btn_close;
	private GameObject scp_log;

	//! member variables defined as GameObject & scripts

	private GJuntuanLogCell m_cell;

	//! autogen end
	
	public JuntuanLogPanel()
	{}

	protected override void onInit() {
		layer = LAYER_DIALOG;

		UIEventListener.Get(btn_close).onClick = OnClickClose;
	}

	protected override void onDestroy() {
		
	}

	protected override void onShow (object param, Type childView)
	{
		JunTuanEvent.OnGetFuliRecord += OnGetFuliRecord;
		JunTuanEvent.OnGetJiansheRecord += OnGetJiansheRecord;	

		if (param == null)   //防止GC回收的时候打印出无数条log
		{
			Hide();
			return;
		}

		// The param is unboxed through int, so it must be a boxed Function or int; any other boxed
		// type throws here.
		mFunction = (Function)(int)param;
		// Old rows are cleared right away so the previous log is not shown while the request is
		// pending.
		scp_log.GetComponent<UIScrollPanel>().Clear();
		switch (mFunction) {
			case Function.jianshe:
				m_log_fuli.SetActive(false);
				m_log_jianshe.SetActive(true);
				JunTuanMgr.Instance.GetJiansheRecord();
				break;
			case Function.fuli:
				m_log_fuli.SetActive(true);
				m_log_jianshe.SetActive(false);
				JunTuanMgr.Instance.GetFuliRecord();
				break;
		}
	}

	protected override void onHide (Type childView)
	{
		JunTuanEvent.OnGetFuliRecord -= OnGetFuliRecord;
		JunTuanEvent.OnGetJiansheRecord -= OnGetJiansheRecord;
	}
	
	protected void OnClickClose(GameObject go) {
		Hide ();
	}

	private void OnGetFuliRecord()
	{
		fillLogs();
	}

	private void OnGetJiansheRecord()
	{
		fillLogs();
	}

	private string getLog(int index)
	{
		switch (mFunction) {
		case Function.fuli:
		{
				var fuliReocord = JunTuanMgr.Instance.ListFuliRecord[index];
				string rewards = String.Empty;  
				cfg.JunTuanFuliCfg fuliCfg = cfg.JunTuanFuliCfg.Get(fuliReocord.id);

				// The reward text is the configured amount followed by a resource name, e.g. a
				// dropJunliang of 50 gives 50 followed by the TXT_FULI_REWARD_JUNLIANG_NAME
				// string.
				if (fuliCfg.dropJunliang > 0)
				{
					rewards = fuliCfg.dropJunliang + Utils.GetString(TXT_FULI_REWARD_JUNLIANG_NAME);
				}
				if (fuliCfg.dropJingtie > 0)
				{
					rewards = fuliCfg.dropJingtie + Utils.GetString(TXT_FULI_REWARD_JINGTIE_NAME);
				}
				return Utils.GetString(TXT_FULI_RECORD, fuliReocord.name, fuliCfg.name, rewards);
		}
		case Function.jianshe:
			{
				var jianshe = JunTuanMgr.Instance.ListJiansheRecord[index];
				// The id is looked up from the level before the contribution, so the config name
				// belongs to the old level.
				int kejiId = JunTuanMgr.Instance.GetKejiId(jianshe.type, jianshe.oldLevel);
				cfg.JunTuanUpgradeCfg kejiCfg = cfg.JunTuanUpgradeCfg.Get(kejiId);		
				// Equal levels mean the contribution caused no level-up, so the shorter format
				// without level numbers is used.
				if (jianshe.oldLevel == jianshe.newLevel)
				{
					return Utils.GetString(TXT_JIANSHE_RECORD_WITHOUT_LEVEL_UP, jianshe.name, jianshe.itemNum, kejiCfg.name);
				}
				else
				{
					string log = Utils.GetString(TXT_JIANSHE_RECORD_WITH_LEVEL_UP, jianshe.name, jianshe.itemNum, kejiCfg.name,kejiCfg.name
					                             , jianshe.oldLevel, jianshe.newLevel);		
					return log;
				}		
		}
		}
		// Reached only when mFunction holds neither enum value.
		return string.Empty;
	}
	

	//更新日志的内容
	private void fillLogs()
	{
		var scollPanel = scp_log.GetComponent<UIScrollPanel>();
		// Clearing first stops a second record event from appending a duplicate set of rows.
		scollPanel.Clear();

		int logCountNum = 0;
		switch (mFunction) {
		case Function.fuli:
			logCountNum = JunTuanMgr.Instance.ListFuliRecord.Count;
			break;
		case Function.jianshe:
			logCountNum = JunTuanMgr.Instance.ListJiansheRecord.Count;
			break;
		}

		

		for (int i = 0; i < logCountNum; i++)
		{
			GameObject go = scollPanel.MakeCell();
			var cellScript = go.GetComponent<GJuntuanLogCell>();
			SetLabelText(cellScript.txt_log, getLog(i));
			scollPanel.AddLast(go);
		}
		// Layout is recalculated once after all cells are added rather than after each one.
		scollPanel.ReRange();
	}
	
	protected override void Awake ()
	{
		base.Awake ();

		//! autogen begin
		m_log_jianshe = transform.Find ("biaoming/m_log_jianshe").gameObject;
		m_log_fuli = transform.Find ("biaoming/m_log_fuli").gameObject;
		btn_close = transform.Find ("btn_close").gameObject;
		scp_log = transform.Find ("scp_log").gameObject;
		m_cell = View.AddComponentIfNotExist<GJuntuanLogCell>(transform.Find ("scp_log/panel/m_cell").gameObject);
		//! autogen end
		
		ViewManager.GetInstance().addView(this);
	}
	
}
