using UnityEngine;

public delegate void syvelinGui3dNotificationItemProEvent(syvelinIGui3dNotificationItemProController sender);

public interface syvelinIGui3dNotificationItemProController : syvelinIGui3dBaseController
{
	Vector3 initPosition { get; set; }
	string message { get; set; }
	syvelinGui3dNotificationItemProEvent onDeleteItem { get; set; }
	void setIcon(IconModel icon);
	string title { get; set; }
}
