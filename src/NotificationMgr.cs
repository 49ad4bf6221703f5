using UnityEngine;
using shop.msg;
using notification.msg;

public sealed class NotificationMgr : Singleton<NotificationMgr> {

    public NotificationMgr()
    {
    }

    /// <summary>
    /// The handler is added with +=, so calling Init twice shows every notification twice.
    /// </summary>
    public void Init()
    {
        SNotification.handler += OnSNotification;
    }

    /// <summary>
    /// Copies the parameter list into an object array for AlertBox.Show. With no parameters, an
    /// empty array is passed.
    /// </summary>
    void OnSNotification(SNotification msg)
    {
        int id = msg.notification.id;
        int paramCount = msg.notification.paramsList.Count;
		if (paramCount > 0){
			object[] _params = new object[paramCount];
			for (int i = 0; i < paramCount; ++i){
				_params[i] = msg.notification.paramsList[i];
			}
			AlertBox.Show(id, _params);
		}
		else {
			AlertBox.Show(id, new object[]{});
		}
    }
    
    /// <summary>
    /// Schedules the local notifications.
    /// </summary>
    public void ScheduleLocalNotifications()
    {
    }

    /// <summary>
    /// Clears the local notifications.
    /// </summary>
    public void ClearLocalNotifications()
    {
    }

    /// <summary>
    /// Cancel local notifications
    /// </summary>
    public void CancelLocalNotifications()
    {
    }

    public void ScheduleFoodLocalNotification()
    {
    }

    public void ScheduleNailiLocalNotification()
    {
    }
}
