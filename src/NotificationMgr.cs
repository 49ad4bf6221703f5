using UnityEngine;
using shop.msg;
using notification.msg;

public sealed class NotificationMgr : Singleton<NotificationMgr> {

    public NotificationMgr()
    {
    }

    /// <summary>
    /// Main calls Init twice (at start and with the game's modules), so the handler is set, not
    /// added, and each notification shows once.
    /// </summary>
    public void Init()
    {
        SNotification.handler = OnSNotification;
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
    /// Schedules the local notifications in place of those scheduled before.
    /// </summary>
    public void ScheduleLocalNotifications()
    {
        CancelLocalNotifications();
        foreach (cfg.NotificationCfg notificationCfg in cfg.NotificationCfg.GetAllList())
        {
            // The first one fires at the row's hour and minute, today if that is still to come,
            // and then repeats at the row's interval.
            System.DateTime now = System.DateTime.Now;
            System.DateTime fireDate = new System.DateTime(now.Year, now.Month, now.Day, notificationCfg.hour, notificationCfg.minute, 0);
            if (fireDate < now)
            {
                fireDate = fireDate.AddDays(1);
            }

            LocalNotification notification = new LocalNotification();
            notification.fireDate = fireDate;
            notification.alertBody = notificationCfg.content;
            switch (notificationCfg.interval)
            {
                case cfg.NotificationIntervalType.Week:
                    notification.repeatInterval = CalendarUnit.Week;
                    break;
                case cfg.NotificationIntervalType.Month:
                    notification.repeatInterval = CalendarUnit.Month;
                    break;
                default:
                    notification.repeatInterval = CalendarUnit.Day;
                    break;
            }
            NotificationServices.ScheduleLocalNotification(notification);
        }
    }

    /// <summary>
    /// Clears the local notifications.
    /// </summary>
    public void ClearLocalNotifications()
    {
        NotificationServices.ClearLocalNotifications();
    }

    /// <summary>
    /// Cancel local notifications
    /// </summary>
    public void CancelLocalNotifications()
    {
        NotificationServices.CancelAllLocalNotifications();
    }

    public void ScheduleFoodLocalNotification()
    {
    }

    public void ScheduleNailiLocalNotification()
    {
    }
}
