/*
 * Contract for a login screen that passes a LoginDataModel on connect and on entering edit mode.
 * It signals settings edits, account saves and login removal with the sender only, and holds an
 * app version string.
 */
using syvelin;

public delegate void syvelinIGui3dEveLoginProConnectionEvent(syvelinIGui3dEveLoginProController sender,LoginDataModel data);
public delegate void syvelinIGui3dEveLoginProEvent(syvelinIGui3dEveLoginProController sender);

public interface syvelinIGui3dEveLoginProController : syvelinIGui3dBaseController
{
    syvelinIGui3dEveLoginProConnectionEvent onConnectLoginCallback { get; set; }
    syvelinIGui3dEveLoginProConnectionEvent onEnterInEditMode { get; set; }
    syvelinIGui3dEveLoginProEvent onEditSetting { get; set; }
    syvelinIGui3dEveLoginProEvent onSaveAccount { get; set; }
    syvelinIGui3dEveLoginProEvent onRemoveLogin { get; set; }

    string appVersion { get; set; }

}
