using System;
using System.Collections;
using UnityEngine;
using Share;
using auth.msg.client;

/// <summary>
/// Sign-in with the sign-in server, before any game server is reached. The request is a
/// CPlatformLogin marshalled into Octets and sent as the body of an HTTP POST to the address in
/// config.txt ([auth] address). The answer body is Octets too: an int code (0 = success), then the
/// user id and the session key as strings, which CLogin and CRelogin carry to the game server.
/// </summary>
public class AuthMgr
{
    public static AuthMgr Ins = new AuthMgr();

    const string AUTH_GROUP = "auth";
    const string AUTH_ADDRESS = "address";

    /// <summary>
    /// The code of a successful sign-in; any other code is a refusal.
    /// </summary>
    const int CODE_SUCCESS = 0;

    string mAddress;

    /// <summary>
    /// Counts the requests sent, so the answer to a request cancelled or replaced since is
    /// ignored.
    /// </summary>
    int mRequestSerial = 0;

    public bool IsAuth { get; private set; }
    public string UserId { get; private set; }
    public string SessionKey { get; private set; }

    /// <summary>
    /// Set by OnlineMgr.DoLogin when it had to ask for a sign-in first: the login then goes on by
    /// itself once the sign-in succeeds. Cleared when used and by CancelAuth.
    /// </summary>
    public bool AutoLoginOnAuthed { get; set; }

    /// <summary>
    /// True while a request is on its way.
    /// </summary>
    public bool IsAuthing { get; private set; }

    private AuthMgr()
    {
    }

    public void Init(Conf conf)
    {
        mAddress = conf.getProperty(AUTH_GROUP, AUTH_ADDRESS);
        if (string.IsNullOrEmpty(mAddress))
        {
            Debug.LogError("[auth]no sign-in address in config.txt ([" + AUTH_GROUP + "] " + AUTH_ADDRESS + ")");
        }
    }

    /// <summary>
    /// Sends the sign-in data the platform holds (PlatformMgr.LoginData). A sign-in already held is
    /// dropped first, so a refused request leaves the player signed out.
    /// </summary>
    public void Start()
    {
        if (string.IsNullOrEmpty(mAddress))
        {
            Debug.LogError("[auth]cannot sign in: no sign-in address");
            return;
        }

        IsAuth = false;
        UserId = null;
        SessionKey = null;

        CPlatformLogin request = new CPlatformLogin();
        request.platform = Singleton<PlatformMgr>.Instance.PlatformId;
        request.data = Singleton<PlatformMgr>.Instance.LoginData ?? new Octets();
        Octets body = request.marshal(new Octets());
        byte[] postData = new byte[body.Size];
        Array.Copy(body.getBytes(), postData, body.Size);

        ++mRequestSerial;
        IsAuthing = true;
        ViewManager.GetInstance().ShowView<WaittingPanel>(-1);
        Utils.StartConroutine(DoAuth(mRequestSerial, postData));
    }

    /// <summary>
    /// Forgets the sign-in and ignores the answer of a request still on its way.
    /// </summary>
    public void CancelAuth()
    {
        ++mRequestSerial;
        if (IsAuthing)
        {
            ViewManager.GetInstance().HideView<WaittingPanel>();
        }
        IsAuthing = false;
        IsAuth = false;
        UserId = null;
        SessionKey = null;
        AutoLoginOnAuthed = false;
    }

    IEnumerator DoAuth(int serial, byte[] postData)
    {
        WWW www = new WWW(mAddress, postData);
        yield return www;

        if (serial != mRequestSerial)
        {
            // Cancelled or replaced while on its way.
            yield break;
        }
        IsAuthing = false;
        ViewManager.GetInstance().HideView<WaittingPanel>();

        if (www.error != null)
        {
            Debug.LogError("[auth]sign-in request failed: " + www.error);
            OnAuthFailed();
            yield break;
        }

        byte[] answer = www.bytes;
        int code;
        string userId;
        string sessionKey;
        try
        {
            Octets oc = new Octets(answer, answer.Length);
            code = oc.pop_int();
            if (code != CODE_SUCCESS)
            {
                Debug.LogError("[auth]sign-in refused. code=" + code);
                OnAuthFailed();
                yield break;
            }
            userId = oc.pop_string();
            sessionKey = oc.pop_string();
        }
        catch (MarshalException e)
        {
            Debug.LogError("[auth]bad sign-in answer: " + e.Message);
            OnAuthFailed();
            yield break;
        }

        UserId = userId;
        SessionKey = sessionKey;
        IsAuth = true;
        Debug.Log("[auth]signed in as " + UserId);

        if (AutoLoginOnAuthed)
        {
            AutoLoginOnAuthed = false;
            OnlineMgr.Ins.DoLogin();
        }
    }

    /// <summary>
    /// The platform's sign-in is shown again, so the player can retry; a login waiting for the
    /// sign-in keeps waiting.
    /// </summary>
    void OnAuthFailed()
    {
        Singleton<PlatformMgr>.Instance.ShowLoginPanel();
    }
}
