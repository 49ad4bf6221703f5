/*
 * Fetches notice text through LoadMgr as a URL text load, keeps it in mContent, and opens the
 * modal NoticePanel, which reads the text back through GetContent when it shows.
 */
using UnityEngine;

public class NoticeMgr : Singleton<NoticeMgr>
{
    const int TXT_FAILED = 830;

    string mContent;

    public void Init()
    {
    }

    public string GetContent()
    {
        return mContent;
    }

    public void ShowNoticePanel(string address)
    {
        LoadTask loadTask = new LoadTask();
        loadTask.resource = address;
        loadTask.type = LoadTask.ResType.URLText;
        loadTask.onLoaded = OnLoaded;
        loadTask.onError = OnError;
        Singleton<LoadMgr>.Instance.Load(loadTask);
    }

    void OnLoaded(string strPath, object obj, object context)
    {
        // mContent keeps the untrimmed text for the panel. The trimmed copy only decides whether
        // anything is shown, so text that is whitespace only opens no panel.
        mContent = obj as string;
        
        // If there is no valid string content
        // Do nothing
        string content = mContent.Trim();
        if (content.Length == 0)
        {
            return;
        }

        ViewManager.GetInstance().ShowModalView<NoticePanel>();
    }

    void OnError(string strPath, string strError, object context)
    {
        // On a load failure the localized failure string replaces the content, and the panel still
        // opens to show it.
        mContent = Utils.GetString(TXT_FAILED);
        ViewManager.GetInstance().ShowModalView<NoticePanel>();
    }
}
