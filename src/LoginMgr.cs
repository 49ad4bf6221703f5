/*
 * Checks the installed client's version against an update server at login, downloads and unpacks a
 * patch zip when only the patch number has moved, and refreshes the cached server list. Version
 * discovery starts in VerifyVersion (callbacks) or VerifyVersionNew (coroutine). Both read the
 * remote version file and the local one from the data folder and from the bundled resources, keep
 * the newer local version, and then call versionCompare. versionCompare either reports that a new
 * client must be installed, measures the patch for a later download, or finishes at once, and in
 * the last two cases it then fetches the server list. Two flags are shared by the zip and
 * server-list callbacks, and whichever finishes second writes the version and server-list files
 * through saveInfo, while outcomes go out through LoginEvent callbacks.
 */
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class LoginMgr : Singleton<LoginMgr>
{
    /// <summary>
    /// Path of the three-line version file (client, server and server-list version) inside the
    /// local data folder; the remote copy sits at the root of the update address.
    /// </summary>
    private readonly string VERSION_PATH_LOCAL = "res/version.txt";
    private readonly string VERSION_PATH_REMOTE = "version.txt";

    private readonly string SERVER_LIST_LOCAL = "res/serverlist.xml";
    private readonly string SERVER_LIST_REMOTE = "serverlist.xml";

    /// <summary>
    /// Set when a version file already exists in the data folder, so the bundled copy must be
    /// weighed against it instead of simply taken.
    /// </summary>
    private bool mHasOutsideVersionFile = false;
    /// <summary>
    /// Latches after the first download failure so OnUpdateFailed fires at most once from
    /// getUpdateBytes and OnZipError; Init clears it.
    /// </summary>
    private bool mUpdateFailed;
    /// <summary>
    /// Number of local version files still loading in VerifyVersion (1 or 2); versionCompare runs
    /// only once it reaches zero and the remote version has arrived.
    /// </summary>
    private int mLocalVersionFilesPending;

    /// <summary>
    /// Update server base address, ending in '/', to which every remote path is appended.
    /// </summary>
    private string mUpdateServerPath = "";

    /// <summary>
    /// Raw UTF-8 server-list text waiting for saveServerList; null means there is nothing to save.
    /// </summary>
    byte[] mServerListData;
    /// <summary>
    /// This flag and the next gate saveInfo: the files are written only after both the data update
    /// and the server-list fetch have finished, in either order.
    /// </summary>
    private bool mDataUpdateFinished;
    private bool mServerListUpdateFinished;

    private static int CurrentTaskNum = 0;

    public string ClientVersion
    {
        get
        {
            // After a patch the remote version is what will be installed, so it is reported
            // instead of the local one.
            return NeedUpdate() ? mRemoteClientVersion : mLocalClientVersion;
        }
    }

    string mLocalClientVersion = "";
    string mLocalServerListVersion = "";
    string mRemoteClientVersion = "";
    string mServerVersion = "";
    string mRemoteServerListVersion = "";
    List<string> mListFilesToUpdate = new List<string>();
    /// <summary>
    /// Size of the patch zip in bytes, taken from the response's CONTENT-LENGTH header in
    /// getUpdateBytes.
    /// </summary>
    public int UpdateBytes { get; protected set; }

    /// <summary>
    /// Resets per-attempt state so verification can start over; the empty strings matter because
    /// the loaded callbacks treat an empty version as not loaded yet. mLocalVersionFilesPending is
    /// set by VerifyVersion, not here.
    /// </summary>
    public void Init()
    {
        mDataUpdateFinished = false;
        mServerListUpdateFinished = false;
        mLocalClientVersion = "";
        mLocalServerListVersion = "";
        mRemoteClientVersion = "";
        mServerVersion = "";
        mRemoteServerListVersion = "";
        mListFilesToUpdate.Clear();
        mHasOutsideVersionFile = false;
        mUpdateFailed = false;

        mServerListData = null;
        mUpdateLoadTask = null;
    }

    private readonly string CONFIG_PATH = "res/config.txt";
    private readonly string DATA_ROOT_PATH = "res";
    private readonly string UPDATE_GROUP = "update";
    private readonly string UPDATE_ADDRESS = "address";
    private readonly string NOTICE_GROUP = "notice";
    private readonly string NOTICE_ADDRESS = "address";
    /// <summary>
    /// Reads the update and notice addresses from the shared config, shows the notice panel and
    /// requests the remote version file. The update address must be non-empty because its last
    /// character is read; "x/update" becomes "x/update/".
    /// </summary>
    private void OnConfigLoaded()
    {
        Share.Conf conf = Main.conf;

        mUpdateServerPath = conf.getProperty(UPDATE_GROUP, UPDATE_ADDRESS);
        if (mUpdateServerPath[mUpdateServerPath.Length - 1] != '/')
            mUpdateServerPath += '/';

        string noticeAddress = conf.getProperty(NOTICE_GROUP, NOTICE_ADDRESS);
        Singleton<NoticeMgr>.Instance.ShowNoticePanel(noticeAddress);
        LoadTask loadTask = new LoadTask();
        loadTask.resource = mUpdateServerPath + VERSION_PATH_REMOTE;
        loadTask.type = LoadTask.ResType.URLText;
        loadTask.onLoaded = OnRemoteVersionLoaded;
        loadTask.onError = OnRemoteVersionLoadError;
        Singleton<LoadMgr>.Instance.Load(loadTask);
    }

    /// <summary>
    /// Any failure to fetch the remote version file is reported directly, without consulting
    /// mUpdateFailed.
    /// </summary>
    private void OnRemoteVersionLoadError(string strpath, string strerror, object context)
    {
        if (LoginEvent.OnUpdateFailed != null)
            LoginEvent.OnUpdateFailed();
    }

    /// <summary>
    /// Reads the three version lines in order; ReadLine also strips the "\r\n" endings that
    /// saveVersionInfo writes.
    /// </summary>
    void OnRemoteVersionLoaded(string strpath, object ab, object context)
    {
        string content = ab as string;
        StringReader stringReader = new StringReader(content);
        mRemoteClientVersion = stringReader.ReadLine();
        mServerVersion = stringReader.ReadLine();
        mRemoteServerListVersion = stringReader.ReadLine();
        stringReader.Close();

        // Whichever of the remote and local loads finishes last starts versionCompare; the local
        // callbacks make the mirror check on mRemoteClientVersion.
        if (mLocalClientVersion != string.Empty && mLocalVersionFilesPending == 0)
            versionCompare();
    }

    /// <summary>
    /// Picks one of three outcomes. With local 1.2.5, remote 1.3.0 needs a new client, remote 1.2.6
    /// needs a patch, and remote 1.2.5 needs nothing.
    /// </summary>
    void versionCompare()
    {
        if (needInstallNewClient(mRemoteClientVersion, mLocalClientVersion))
        {
            if (LoginEvent.OnNeedInstallNewClient != null)
                LoginEvent.OnNeedInstallNewClient();
            // Returning here skips the server-list fetch, so neither flag completes and nothing is
            // saved.
            return;
        }
        else
        {
            // In the patch case mDataUpdateFinished stays false until OnZipLoaded, so the version
            // file is not rewritten before the patch is installed.
            if (NeedUpdate())
            {
                Utils.StartConroutine(getUpdateBytes());
            }
            else
            {
                mDataUpdateFinished = true;
                if (mDataUpdateFinished && mServerListUpdateFinished)
                    saveInfo();

                if (LoginEvent.OnUpdateFinished != null)
                    LoginEvent.OnUpdateFinished();
            }
        }

        // The server list is fetched alongside any patch download; its completion sets the second
        // flag.
        getServerList();
    }

    /// <summary>
    /// Requests the patch URL only to learn its size. For remote 1.2.6 and local 1.2.5 the URL is
    /// the update address plus "1.2.6/1.2.5.zip", the same one StartUpdate downloads. int.Parse
    /// throws if the CONTENT-LENGTH header is absent or not a number; OnUpdateReady fires once the
    /// size is known.
    /// </summary>
    private IEnumerator getUpdateBytes()
    {
        string path = mUpdateServerPath + mRemoteClientVersion + "/" + mLocalClientVersion + ".zip";

        var headers = new Hashtable();
        headers["CONTENT-LENGTH"] = "0";
        WWW www = new WWW(path, null, headers);

        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);

            yield return true;
            // Only the first failure raises OnUpdateFailed; the flag then suppresses later reports
            // from OnZipError.
            if (mUpdateFailed == false)
            {
                if (LoginEvent.OnUpdateFailed != null)
                    LoginEvent.OnUpdateFailed();
            }
            mUpdateFailed = true;
            yield break;
        }
        string result = www.responseHeaders["CONTENT-LENGTH"];
        UpdateBytes = int.Parse(result);

        if (LoginEvent.OnUpdateReady != null)
            LoginEvent.OnUpdateReady();
    }

    /// <summary>
    /// The context handed to the load tells OnServerListLoaded whether to keep the text for saving;
    /// here it is true.
    /// </summary>
    private void getServerList()
    {
        bool isNeedSave = false;
        isNeedSave = true;

        string remoteServerListPath = mUpdateServerPath + SERVER_LIST_REMOTE;
        LoadTask loadTask = new LoadTask();
        loadTask.resource = remoteServerListPath;
        loadTask.type = LoadTask.ResType.URLText;
        loadTask.onLoaded = OnServerListLoaded;
        loadTask.onError = OnServerListLoadError;
        loadTask.context = isNeedSave;
        loadTask.loadFrom = LoadTask.LoadFrom.Auto;
        Singleton<LoadMgr>.Instance.Load(loadTask);
    }
    /// <summary>
    /// A failed fetch still counts as finished, with no list data, so saveInfo can still write the
    /// version file.
    /// </summary>
    private void OnServerListLoadError(string strpath, string strerror, object context)
    {
        mServerListData = null;
        mServerListUpdateFinished = true;
        if (mDataUpdateFinished && mServerListUpdateFinished)
            saveInfo();
    }
    /// <summary>
    /// Each server element under the first root node becomes a ServerCfg registered with ServerMgr.
    /// id, port and status go through int.Parse, so a missing or non-numeric attribute throws
    /// before the flag is set, and nothing is saved.
    /// </summary>
    void OnServerListLoaded(string strpath, object ab, object context)
    {
        string content = ab as string;
        XMLParser p = new XMLParser();
        XMLNode xmlNode = p.Parse(content);
        XMLNodeList list = xmlNode.GetNodeList("root>0>server");
        foreach (XMLNode sNode in list)
        {
            ServerCfg server = new ServerCfg();
            server.id = int.Parse(sNode.GetValue("@id"));
            server.name = sNode.GetValue("@name");
            server.port = int.Parse(sNode.GetValue("@port"));
            server.status = int.Parse(sNode.GetValue("@status"));
            server.host = sNode.GetValue("@host");
            Singleton<ServerMgr>.Instance.Add(server);
        }

        // The bool set in getServerList; true keeps the raw text for saveServerList.
        bool isNeedSave = (bool)context;
        if (isNeedSave)
        {
            mServerListData = Encoding.UTF8.GetBytes(content);
        }
        else
        {
            mServerListData = null;
        }

        if (LoginEvent.OnServerListUpdateFinished != null)
            LoginEvent.OnServerListUpdateFinished();

        mServerListUpdateFinished = true;
        if (mDataUpdateFinished && mServerListUpdateFinished)
            saveInfo();
    }

    /// <summary>
    /// Kept so GetUpdateProgress can report the zip download's progress.
    /// </summary>
    LoadTask mUpdateLoadTask;
    /// <summary>
    /// Downloads the patch zip as binary; the context carries the local file name, e.g.
    /// "1.2.5.zip", under which OnZipLoaded stores it in the data folder.
    /// </summary>
    public void StartUpdate()
    {
        string path = mUpdateServerPath + mRemoteClientVersion + "/" + mLocalClientVersion + ".zip";

        LoadTask loadTask = new LoadTask();
        loadTask.resource = path;
        loadTask.type = LoadTask.ResType.URLBinary;
        loadTask.onLoaded = OnZipLoaded;
        loadTask.onError = OnZipError;
        loadTask.context = mLocalClientVersion + ".zip";
        Singleton<LoadMgr>.Instance.Load(loadTask);

        mUpdateLoadTask = loadTask;
    }

    /// <summary>
    /// Saves the downloaded zip to the data folder, extracts each entry to the data path of its
    /// name, then deletes the zip and marks the data update finished.
    /// </summary>
    private void OnZipLoaded(string strpath, object data, object context)
    {
        string path = Utils.GetDataLocalFilePath((string)context);
        // The folder holding the saved zip is the bound that extracted entries must stay within.
        string directoryPath = path.Substring(0, path.LastIndexOf('/'));

        FileStream fs = File.Create(path);
        byte[] dataBytes = data as byte[];
        fs.Write(dataBytes, 0, dataBytes.Length);
        fs.Close();

        using (ZipInputStream s = new ZipInputStream(File.OpenRead(path)))
        {
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                System.Console.WriteLine(theEntry.Name);

                string entryPath = Utils.GetDataLocalFilePath(theEntry.Name);
                // Entries whose resolved path falls outside that folder, such as names with "../"
                // segments, are skipped.
                if (!isInsideFolder(directoryPath, entryPath))
                    continue;

                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);

                // Parent folders are created first because File.Create does not create
                // directories.
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(Utils.GetDataLocalFilePath(directoryName));
                }

                // A name ending in a separator has an empty file name and stands for a folder, so
                // there is nothing to write.
                if (fileName != String.Empty)
                {
                    using (FileStream streamWriter = File.Create(entryPath))
                    {
                        int size = 2048;
                        byte[] buffer = new byte[2048];
                        // Copies the current entry in 2048-byte chunks; Read returns 0 at the end
                        // of this entry, not of the whole archive.
                        while (true)
                        {
                            size = s.Read(buffer, 0, buffer.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(buffer, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The zip's read stream was closed by the using block above, so the file can be removed.
        File.Delete(path);

        // Same gate as in the server-list callbacks: the second of the two to finish writes the
        // version and server-list files.
        mDataUpdateFinished = true;
        if (mDataUpdateFinished && mServerListUpdateFinished)
            saveInfo();

        if (LoginEvent.OnUpdateFinished != null)
            LoginEvent.OnUpdateFinished();
    }

    /// <summary>
    /// Compares full paths ordinally, so case matters, with exactly one trailing separator on the
    /// base. For base "/data/res" the root is "/data/res/", so "/data/resold/a" is rejected and
    /// "/data/res/a" passes.
    /// </summary>
    private static bool isInsideFolder(string baseFolder, string target)
    {
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(target);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Reports only the first failure, sharing the latch with getUpdateBytes.
    /// </summary>
    private void OnZipError(string res, string error, object context)
    {
        if (mUpdateFailed == false)
        {
            if (LoginEvent.OnUpdateFailed != null)
                LoginEvent.OnUpdateFailed();
        }
        mUpdateFailed = true;
    }


    /// <summary>
    /// Coroutine form of the same check: it starts all loads at once, then waits on the data-folder
    /// file, the bundled file and the remote file in that order, so no pending counter is needed. A
    /// failed remote fetch is detected through the task's success flag.
    /// </summary>
    public IEnumerator VerifyVersionNew()
    {
        Share.Conf conf = Main.conf;
        mUpdateServerPath = conf.getProperty(UPDATE_GROUP, UPDATE_ADDRESS);
        if (mUpdateServerPath[mUpdateServerPath.Length - 1] != '/')
            mUpdateServerPath += '/';

        string noticeAddress = conf.getProperty(NOTICE_GROUP, NOTICE_ADDRESS);
        Singleton<NoticeMgr>.Instance.ShowNoticePanel(noticeAddress);

        LoadTask loadTaskRemoteVersion = new LoadTask();
        loadTaskRemoteVersion.resource = mUpdateServerPath + VERSION_PATH_REMOTE;
        loadTaskRemoteVersion.type = LoadTask.ResType.URLText;
        Singleton<LoadMgr>.Instance.Load(loadTaskRemoteVersion);

        LoadTask loadTaskOutsideLocalVersion = null;

        string outsideVersionPath = Utils.GetDataLocalFilePath(VERSION_PATH_LOCAL);

        mHasOutsideVersionFile = false;
        if (File.Exists(outsideVersionPath))
        {
            mHasOutsideVersionFile = true;

            loadTaskOutsideLocalVersion = new LoadTask();
            loadTaskOutsideLocalVersion.resource = VERSION_PATH_LOCAL;
            loadTaskOutsideLocalVersion.type = LoadTask.ResType.Text;
            loadTaskOutsideLocalVersion.loadFrom = LoadTask.LoadFrom.Outside;
            Singleton<LoadMgr>.Instance.Load(loadTaskOutsideLocalVersion);
        }

        LoadTask loadTaskInsideLocalVersion = new LoadTask();
        loadTaskInsideLocalVersion.resource = VERSION_PATH_LOCAL;
        loadTaskInsideLocalVersion.type = LoadTask.ResType.Text;
        loadTaskInsideLocalVersion.loadFrom = LoadTask.LoadFrom.Inside;
        Singleton<LoadMgr>.Instance.Load(loadTaskInsideLocalVersion);

        if (loadTaskOutsideLocalVersion != null)
        {
            yield return loadTaskOutsideLocalVersion.Wait();

            string content = (string)loadTaskOutsideLocalVersion.data;
            StringReader stringReader = new StringReader(content);
            mLocalClientVersion = stringReader.ReadLine();
            // The second line, the server version, is not needed locally.
            stringReader.ReadLine();
            mLocalServerListVersion = stringReader.ReadLine();
            stringReader.Close();
        }


        yield return loadTaskInsideLocalVersion.Wait();

        bool needDeleteAll = false;
        string loadTaskInsideLocalVersionData = (string)loadTaskInsideLocalVersion.data;
        {
            StringReader stringReader = new StringReader(loadTaskInsideLocalVersionData);
            string insideClientVersion = stringReader.ReadLine();
            // Without a data-folder file the bundled version is used; otherwise the bundled
            // version wins only if strictly newer, and then the data folder, whose version file is
            // older, is wiped.
            if (mHasOutsideVersionFile == false)
            {
                mLocalClientVersion = insideClientVersion;
            }
            else
            {
                if (string.IsNullOrEmpty(mLocalClientVersion) == false)
                {
                    if (isVersionANewer(insideClientVersion, mLocalClientVersion) > 0)
                    {
                        mLocalClientVersion = insideClientVersion;
                        needDeleteAll = true;
                    }
                }
                else
                {
                    mLocalClientVersion = insideClientVersion;
                }
            }

            stringReader.ReadLine();

            // The server-list version is read only from the file whose client version was chosen;
            // if the data-folder file won, its value from above stays.
            if (insideClientVersion == mLocalClientVersion)
            {
                mLocalServerListVersion = stringReader.ReadLine();
            }
            stringReader.Close();
        }

        if (needDeleteAll)
            deleteAllDataFile();

        yield return loadTaskRemoteVersion.Wait();
        if (loadTaskRemoteVersion.success)
        {
            string content = (string)loadTaskRemoteVersion.data;
            StringReader stringReader = new StringReader(content);
            mRemoteClientVersion = stringReader.ReadLine();
            mServerVersion = stringReader.ReadLine();
            mRemoteServerListVersion = stringReader.ReadLine();
            stringReader.Close();

            // versionCompare is skipped when no local version could be read.
            if (mLocalClientVersion != string.Empty)
                versionCompare();
        }
        else
        {
            if (LoginEvent.OnUpdateFailed != null)
                LoginEvent.OnUpdateFailed();
        }
    }

    /// <summary>
    /// Callback form: OnConfigLoaded starts the remote fetch, then one or two local loads follow;
    /// mLocalVersionFilesPending counts them so the last of the callbacks to finish triggers
    /// versionCompare.
    /// </summary>
    public void VerifyVersion()
    {
        OnConfigLoaded();

        LoadTask loadTaskOutside = null;
        string outsideVersionPath = Utils.GetDataLocalFilePath(VERSION_PATH_LOCAL);

        mHasOutsideVersionFile = false;
        mLocalVersionFilesPending = 1;
        if (File.Exists(outsideVersionPath))
        {
            mHasOutsideVersionFile = true;
            mLocalVersionFilesPending = 2;
            loadTaskOutside = new LoadTask();
            loadTaskOutside.resource = VERSION_PATH_LOCAL;
            loadTaskOutside.type = LoadTask.ResType.Text;
            loadTaskOutside.onLoaded = OnOutsideLocalVersionLoaded;
            loadTaskOutside.loadFrom = LoadTask.LoadFrom.Outside;
            Singleton<LoadMgr>.Instance.Load(loadTaskOutside);
        }

        // The variable is reused for the bundled-file load; the data-folder task has already been
        // handed to LoadMgr.
        loadTaskOutside = new LoadTask();
        loadTaskOutside.resource = VERSION_PATH_LOCAL;
        loadTaskOutside.type = LoadTask.ResType.Text;
        loadTaskOutside.onLoaded = OnInsideLocalVersionLoaded;
        loadTaskOutside.loadFrom = LoadTask.LoadFrom.Inside;
        Singleton<LoadMgr>.Instance.Load(loadTaskOutside);
    }

    /// <summary>
    /// If the bundled file arrived first and is strictly newer, its version is kept and the data
    /// folder is wiped; otherwise this version replaces it. With bundled 1.3.0 loaded first,
    /// data-folder 1.2.5 keeps 1.3.0 and deletes, while 1.3.1 is taken.
    /// </summary>
    private void OnOutsideLocalVersionLoaded(string strpath, object ab, object context)
    {
        string content = ab as string;
        StringReader stringReader = new StringReader(content);
        string outsideClientVersion = stringReader.ReadLine();

        bool needDeleteAll = false;
        if (string.IsNullOrEmpty(mLocalClientVersion) == false)
        {
            if (isVersionANewer(mLocalClientVersion, outsideClientVersion) > 0)
            {
                needDeleteAll = true;
            }
            else
            {
                mLocalClientVersion = outsideClientVersion;
            }
        }
        else
        {
            mLocalClientVersion = outsideClientVersion;
        }

        stringReader.ReadLine();

        if (outsideClientVersion == mLocalClientVersion)
        {
            mLocalServerListVersion = stringReader.ReadLine();
        }
        stringReader.Close();

        if (needDeleteAll)
            deleteAllDataFile();

        mLocalVersionFilesPending--;
        if (mLocalVersionFilesPending == 0 && mRemoteClientVersion != string.Empty)
            versionCompare();
    }

    /// <summary>
    /// Mirrors the data-folder handler, so the same version wins whichever file arrives first.
    /// </summary>
    void OnInsideLocalVersionLoaded(string strpath, object ab, object context)
    {
        bool needDeleteAll = false;
        string content = ab as string;
        StringReader stringReader = new StringReader(content);
        string insideClientVersion = stringReader.ReadLine();

        if (mHasOutsideVersionFile == false)
        {
            mLocalClientVersion = insideClientVersion;
        }
        else
        {
            if (string.IsNullOrEmpty(mLocalClientVersion) == false)
            {
                if (isVersionANewer(insideClientVersion, mLocalClientVersion) > 0)
                {
                    mLocalClientVersion = insideClientVersion;
                    needDeleteAll = true;
                }
            }
            else
            {
                mLocalClientVersion = insideClientVersion;
            }
        }

        stringReader.ReadLine();

        if (insideClientVersion == mLocalClientVersion)
        {
            mLocalServerListVersion = stringReader.ReadLine();
        }
        stringReader.Close();

        if (needDeleteAll)
            deleteAllDataFile();

        mLocalVersionFilesPending--;
        if (mLocalVersionFilesPending == 0 && mRemoteClientVersion != string.Empty)
            versionCompare();
    }

    /// <summary>
    /// Returns 1, -1 or 0 by comparing major, minor and patch numerically in turn, so "1.10.0"
    /// counts as newer than "1.9.9", unlike a string comparison.
    /// </summary>
    private int isVersionANewer(string versionA, string versionB)
    {
        int[] numsA = parseVersionStr(versionA);
        int[] numsB = parseVersionStr(versionB);

        for (int i = 0, l = numsA.Length; i < l; i++)
        {
            int a = numsA[i];
            int b = numsB[i];

            if (a > b)
                return 1;
            else if (a < b)
                return -1;
        }

        return 0;
    }

    /// <summary>
    /// Needs at least three dot-separated integers after trimming; extra parts are ignored, fewer
    /// throw IndexOutOfRangeException, and non-numbers throw FormatException.
    /// </summary>
    private int[] parseVersionStr(string versionStr)
    {
        versionStr = versionStr.Trim();
        string[] split = versionStr.Split('.');
        int[] version = new int[3];
        version[0] = int.Parse(split[0]);
        version[1] = int.Parse(split[1]);
        version[2] = int.Parse(split[2]);

        return version;
    }

    /// <summary>
    /// True only when A is newer and its major or minor number is higher: 1.3.0 over 1.2.9 is true,
    /// while 1.2.6 over 1.2.5 is false and handled by a patch.
    /// </summary>
    private bool needInstallNewClient(string versionA, string versionB)
    {
        if (isVersionANewer(versionA, versionB) <= 0)
            return false;

        int[] numsA = parseVersionStr(versionA);
        int[] numsB = parseVersionStr(versionB);

        if (numsA[0] > numsB[0] || numsA[1] > numsB[1])
            return true;

        return false;
    }

    /// <summary>
    /// True for any newer remote version, including ones that need a new client; versionCompare
    /// checks needInstallNewClient first.
    /// </summary>
    public bool NeedUpdate()
    {
        return isVersionANewer(mRemoteClientVersion, mLocalClientVersion) > 0;
    }

    /// <summary>
    /// Returns 0 until StartUpdate has created the download task.
    /// </summary>
    public float GetUpdateProgress()
    {
        if (mUpdateLoadTask == null)
            return 0;

        return mUpdateLoadTask.progress;
    }

    /// <summary>
    /// Runs only after both completion flags are set.
    /// </summary>
    void saveInfo()
    {
        saveVersionInfo();
        saveServerList();
    }

    /// <summary>
    /// Records the remote versions as the local ones, three lines joined by "\r\n", replacing any
    /// existing file.
    /// </summary>
    void saveVersionInfo()
    {
        string path = Utils.GetDataLocalFilePath(VERSION_PATH_LOCAL);
        string directoryPath = path.Substring(0, path.LastIndexOf('/'));
        if (!Directory.Exists(directoryPath))
            Directory.CreateDirectory(directoryPath);

        FileStream fs = File.Create(path);
        string versionInfo = mRemoteClientVersion +"\r\n"+ mServerVersion + "\r\n"+ mRemoteServerListVersion;
        byte[] data = Encoding.UTF8.GetBytes(versionInfo);
        fs.Write(data, 0, data.Length);
        fs.Close();
    }

    /// <summary>
    /// Skipped when the list fetch failed or the text was not kept, leaving any earlier saved list
    /// in place.
    /// </summary>
    void saveServerList()
    {
        if (mServerListData == null)
            return;

        string path = Utils.GetDataLocalFilePath(SERVER_LIST_LOCAL);
        string directoryPath = path.Substring(0, path.LastIndexOf('/'));
        if (!Directory.Exists(directoryPath))
            Directory.CreateDirectory(directoryPath);

        FileStream fs = File.Create(path);
        fs.Write(mServerListData, 0, mServerListData.Length);
        fs.Close();
    }

    /// <summary>
    /// Renames the data root to the same path plus "old", then deletes that copy recursively, so
    /// the data path is gone before deletion runs. Directory.Move throws if the folder is missing
    /// or the "old" folder already exists.
    /// </summary>
    void deleteAllDataFile()
    {
        string deletePath = Utils.GetDataLocalFilePath(DATA_ROOT_PATH);
        Directory.Move(deletePath, deletePath + "old");
        Directory.Delete(deletePath + "old", true);
    }
}

/// <summary>
/// One server entry, filled from the id, name, host, port and status attributes in
/// OnServerListLoaded.
/// </summary>
public class ServerCfg
{
    public int id;
    public string name;
    public string host;
    public int port;
    public int status;
}
