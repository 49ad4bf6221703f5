/*
 * Keeps the exchange shop state from server messages (refresh count, item list and whether the
 * list was browsed) and raises ExchangeEvent callbacks and the main panel hint when they change.
 * Init must run once to hook the message handlers, and calling it again adds them twice. Refresh
 * and Exchange send requests whose replies arrive through those handlers.
 */
using System;
using System.Collections.Generic;
using activity.msg;
using Net;

public class ExchangeMgr : Singleton<ExchangeMgr>
{
    public int RefreshedNum { get; protected set; }
    private List<ExchangeInfo> mListExchangeInfo = new List<ExchangeInfo>();
    public List<ExchangeInfo> ListExchangeInfo { get { return mListExchangeInfo; } }
    public bool IsBrowsed { get; protected set; }

    public void Init()
    {
        SItemInfo.handler += OnSItemInfo;
        SRefreshNumChanged.handler += OnSRefreshNumChanged;
        SExchange.handler += OnSExchange;
    }
    private void OnSItemInfo(SItemInfo msg)
    {
        RefreshedNum = msg.refreshNum;
        // The list is replaced, so any index kept from before now refers to the new list.
        mListExchangeInfo = new List<ExchangeInfo>(msg.info.itemInfo);
        IsBrowsed = msg.reviewed;

        if (ExchangeEvent.OnItemInfoChanged != null) ExchangeEvent.OnItemInfoChanged();
        if (ExchangeEvent.OnRefreshNumChanged != null) ExchangeEvent.OnRefreshNumChanged();
        if (RoleEvent.updateHint != null) RoleEvent.updateHint(MainPanel.HintType.Exchange, !IsBrowsed);
    }
    private void OnSRefreshNumChanged(SRefreshNumChanged msg)
    {
        RefreshedNum = msg.refreshNum;
        if (ExchangeEvent.OnRefreshNumChanged != null) ExchangeEvent.OnRefreshNumChanged();
    }

    public void Refresh()
    {
        OnlineMgr.Ins.Send(new CRefreshItemInfo(), typeof(SItemInfo));
    }

    public void Exchange(int index)
    {
        CExchange msg = new CExchange();
        msg.index = index;
        OnlineMgr.Ins.Send(msg, typeof(SExchange));
    }
    private void OnSExchange(SExchange msg)
    {
        // msg.index must be within the current list.
        mListExchangeInfo[msg.index].exchanged = true;
        if (ExchangeEvent.OnExchanged != null) ExchangeEvent.OnExchanged(msg.index);
    }

    public bool IsExchanged(int index)
    {
        return mListExchangeInfo[index].exchanged;
    }

    /// <summary>
    /// Runs once only. It tells the server, marks the list browsed locally without waiting for a
    /// reply, and clears the hint.
    /// </summary>
    public void Browse()
    {
        if (IsBrowsed) return;
        OnlineMgr.Ins.Send(new CReviewItemInfo(), (Type)null);
        IsBrowsed = true;
        if (RoleEvent.updateHint != null) RoleEvent.updateHint(MainPanel.HintType.Exchange, !IsBrowsed);
    }
}
