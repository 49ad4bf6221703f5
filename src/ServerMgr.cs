using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game servers from serverlist.xml (LoginMgr parses it and adds each one here, in the file's
/// order) and the server the player picked, which is kept in PlayerPrefs.
/// </summary>
public class ServerMgr : Singleton<ServerMgr>
{
    #region keys for PlayerPrefs
    const string KEY_SERVER_ID = "KEY_SERVER_ID";
    #endregion

    /// <summary>
    /// Status of a recommended server (see LoginPanel's status texts); the first one is picked
    /// for a player who never chose a server.
    /// </summary>
    const int STATUS_RECOMMENDED = 0;

    readonly List<ServerCfg> mListServer = new List<ServerCfg>();
    readonly Dictionary<int, ServerCfg> mDicServer = new Dictionary<int, ServerCfg>();

    bool mHasSavedServerId = false;
    int mSavedServerId = 0;

    /// <summary>
    /// Reads the saved choice. The list is left as it is: the server list may already have been
    /// downloaded by then.
    /// </summary>
    public void Init()
    {
        mHasSavedServerId = PlayerPrefs.HasKey(KEY_SERVER_ID);
        if (mHasSavedServerId)
        {
            mSavedServerId = PlayerPrefs.GetInt(KEY_SERVER_ID);
        }
    }

    /// <summary>
    /// A server already listed under the same id is replaced in place, so a list loaded again
    /// keeps one entry per server.
    /// </summary>
    public void Add(ServerCfg server)
    {
        ServerCfg old;
        if (mDicServer.TryGetValue(server.id, out old))
        {
            mListServer[mListServer.IndexOf(old)] = server;
        }
        else
        {
            mListServer.Add(server);
        }
        mDicServer[server.id] = server;
    }

    public List<ServerCfg> GetServerList()
    {
        return mListServer;
    }

    /// <summary>
    /// Null for an id that is not in the list.
    /// </summary>
    public ServerCfg GetServerCfg(int id)
    {
        ServerCfg server;
        mDicServer.TryGetValue(id, out server);
        return server;
    }

    /// <summary>
    /// The saved server while it is in the list; otherwise the first recommended server, or the
    /// first server at all. Before any list is loaded it is the saved id, or 0.
    /// </summary>
    public int GetCurrentServerId()
    {
        if (mHasSavedServerId && (mListServer.Count == 0 || mDicServer.ContainsKey(mSavedServerId)))
        {
            return mSavedServerId;
        }
        foreach (ServerCfg server in mListServer)
        {
            if (server.status == STATUS_RECOMMENDED)
            {
                return server.id;
            }
        }
        if (mListServer.Count > 0)
        {
            return mListServer[0].id;
        }
        return mSavedServerId;
    }

    /// <summary>
    /// Makes id the current server and keeps it for the next start.
    /// </summary>
    public void SaveServerId(int id)
    {
        mHasSavedServerId = true;
        mSavedServerId = id;
        PlayerPrefs.SetInt(KEY_SERVER_ID, id);
        PlayerPrefs.Save();
    }
}
