public delegate void syvelinGui3dNotificationViewerProEvent(syvelinIGui3dNotificationViewerProController sender, bool cancelAll);

public interface syvelinIGui3dNotificationViewerProController : syvelinIGui3dBaseController
{
	void AddNotificationItem(string title, string message, IconModel icon = null);
	syvelinGui3dNotificationViewerProEvent onReadNotification { get; set; }
}
