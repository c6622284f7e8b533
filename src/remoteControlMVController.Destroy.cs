/*
 * Exposes this controller's remote node, Eve client and graphics controllers through read-only
 * properties, and tears the controller down in Destroy. Destroy detaches the edit-mode handler,
 * then walks every multimedia device of the remote node and clears onValueChangeCallback on its
 * navigator buttons, keypad keys and extra "more" element. Only after that does it null its own
 * references. Until Destroy runs, referenceID reports the node's reference.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

public partial class remoteControlMVController : IBaseMVController
{
    public RemoteControl RemoteNode
    {
        get { return _remoteNode; }
    }
    public IEveClientController Eve
    {
        get { return _eve; }
    }
    public syvelinIGui3dEveRowRemoteControlProController RemoteGfx
    {
        get { return _remoteRowGfx; }
    }
    public syvelinIGui3dEveRemoteControlProController RemotePopUpGfx
    {
        get { return _remotePopUpGfx; }
    }

    /// <summary>
    /// Returns the same row graphics object as RemoteGfx, typed as the base controller interface.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get { return _remoteRowGfx; }
    }

    /// <summary>
    /// Falls back to "-1" when no remote node is attached, which is also the case after Destroy has
    /// set _remoteNode to null.
    /// </summary>
    public string referenceID
    {
        get { if (_remoteNode != null) return _remoteNode.reference; return "-1"; }
    }
    public void Destroy()
    {
        // Removing the handler means the static event no longer keeps a reference to this
        // controller or calls into it after teardown.
        msUtility.onChangeEditMode -= onChangeEditMode;

        // Callbacks are cleared only when both the node and its device list exist; otherwise
        // Destroy goes straight to dropping references.
        if (_remoteNode != null && _remoteNode.multimediaDevice != null)
        {
            foreach (MultimediaDevice mD in _remoteNode.multimediaDevice)
            {
                if (mD != null)
                {
                    // Each of the fourteen navigator buttons (arrows, F1–F4, Preset1–Preset6) is
                    // cleared separately, and null buttons are skipped.
                    if (mD.navigator != null)
                    {
                        if (mD.navigator.Up != null)
                            mD.navigator.Up.onValueChangeCallback = null;
                        if (mD.navigator.Down != null)
                            mD.navigator.Down.onValueChangeCallback = null;
                        if (mD.navigator.Left != null)
                            mD.navigator.Left.onValueChangeCallback = null;
                        if (mD.navigator.Right != null)
                            mD.navigator.Right.onValueChangeCallback = null;
                        if (mD.navigator.F1 != null)
                            mD.navigator.F1.onValueChangeCallback = null;
                        if (mD.navigator.F2 != null)
                            mD.navigator.F2.onValueChangeCallback = null;
                        if (mD.navigator.F3 != null)
                            mD.navigator.F3.onValueChangeCallback = null;
                        if (mD.navigator.F4 != null)
                            mD.navigator.F4.onValueChangeCallback = null;
                        if (mD.navigator.Preset1 != null)
                            mD.navigator.Preset1.onValueChangeCallback = null;
                        if (mD.navigator.Preset2 != null)
                            mD.navigator.Preset2.onValueChangeCallback = null;
                        if (mD.navigator.Preset3 != null)
                            mD.navigator.Preset3.onValueChangeCallback = null;
                        if (mD.navigator.Preset4 != null)
                            mD.navigator.Preset4.onValueChangeCallback = null;
                        if (mD.navigator.Preset5 != null)
                            mD.navigator.Preset5.onValueChangeCallback = null;
                        if (mD.navigator.Preset6 != null)
                            mD.navigator.Preset6.onValueChangeCallback = null;

                    }
                    if (mD.keyPad != null)
                    {
                        foreach (syvelin.Eden.SceneGraph.Base k in mD.keyPad.Keys)
                        {
                            if (k != null)
                                k.onValueChangeCallback = null;
                        }
                    }
                    // The "more" element is tested as a ListView first and has its children
                    // cleared. Otherwise, if it is a KeyPad, its Keys are cleared. Any other type
                    // is left untouched.
                    if (mD.more != null)
                    {
                        ListView v = mD.more as ListView;
                        KeyPad k = mD.more as KeyPad;
                        if (v != null)
                        {
                            foreach (syvelin.Eden.SceneGraph.Base k2 in v.children)
                            {
                                if (k2 != null)
                                    k2.onValueChangeCallback = null;
                            }
                        }
                        else if (k != null)
                        {
                            foreach (syvelin.Eden.SceneGraph.Base k2 in k.Keys)
                            {
                                if (k2 != null)
                                    k2.onValueChangeCallback = null;
                            }
                        }

                    }
                }
            }
        }
        // References are nulled only after the callbacks are detached, because the loop above
        // reaches the device graph through _remoteNode.
        _eve = null;
        _remoteRowGfx = null;
        _remoteNode = null;
        _popUp2Gfx = null;
        _popUpGfx = null;
    }
}
