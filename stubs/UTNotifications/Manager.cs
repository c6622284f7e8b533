// Stand-in for the UTNotifications Unity asset (Universal Tools), a push-notification service:
// the members our code calls, with no service behind them. Initialize answers false, so no
// registration id and no notification ever arrives; the enabled flag and badge are kept here.
using System.Collections.Generic;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public ReceivedNotification(string title, string text, int id, IDictionary<string, string> userData, string notificationProfile, int badgeNumber)
		{
			this.title = title; this.text = text; this.id = id; this.userData = userData;
			this.notificationProfile = notificationProfile; this.badgeNumber = badgeNumber;
		}
		public readonly string title;
		public readonly string text;
		public readonly int id;
		public readonly IDictionary<string, string> userData;
		public readonly string notificationProfile;
		public readonly int badgeNumber;
	}

	public class Manager
	{
		public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
		public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
		public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

		static readonly Manager s_instance = new Manager();
		bool m_enabled = true;
		int m_badge;

		public static Manager Instance { get { return s_instance; } }

		public event OnSendRegistrationIdHandler OnSendRegistrationId;
		public event OnNotificationClickedHandler OnNotificationClicked;
		public event OnNotificationsReceivedHandler OnNotificationsReceived;

		/// No push service here: nothing is registered.
		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId) { return false; }
		public bool NotificationsEnabled() { return m_enabled; }
		public void SetNotificationsEnabled(bool enabled) { m_enabled = enabled; }
		public void SetBadge(int bandgeNumber) { m_badge = bandgeNumber; }
		public void CancelAllNotifications() { }
	}
}
