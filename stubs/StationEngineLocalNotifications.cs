// Plain stand-in for an outside service: the device's local notifications. Here the scheduled ones are
// kept in a public list, and each schedule and cancel is logged.
using System.Collections.Generic;
using UnityEngine;

public class StationEngineLocalNotifications : MonoBehaviour
{
	public class Notification
	{
		public int id;
		public int delaySec;
		public int repeatSec;
		public string title;
		public string body;
	}

	public List<Notification> scheduled = new List<Notification>();

	void Awake()
	{
		StationInjector.the.SetObject<StationEngineLocalNotifications>(this);
	}

	public void SetRepeatNotification(int delaySec, int repeatSec, string title, string body, int id)
	{
		scheduled.Add(new Notification { id = id, delaySec = delaySec, repeatSec = repeatSec, title = title, body = body });
		Debug.Log("[Notifications] scheduled id=" + id + " in=" + delaySec + "s every=" + repeatSec + "s title=" + title);
	}

	public void CancelNotification(int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		Debug.Log("[Notifications] cancelled id=" + id);
	}
}
