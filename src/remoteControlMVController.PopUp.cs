using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

// The popup of a remote control row: the remote control widget built from the node's multimedia
// devices; each navigator button and keypad key writes its node's value, each node's value change
// is shown, the "more" rows are built through CreateGfxComponent. Destroy unhooks the nodes.
public partial class remoteControlMVController : IBaseMVController
{
    private void onRemoteControlPopUpClick(syvelinIGui3dEveRowRemoteControlProController sender)
    {
        RemoteControllerModel remote = new RemoteControllerModel();
        foreach (MultimediaDevice device in _remoteNode.multimediaDevice)
        {
            remote.AddMultimediaDevice(device_model(device));
        }

        _popUpGfx = msFactory.CreatePopUp();
        _popUpGfx.iconTexture = _m_resources.GetTexture2D(tmpIcon.srcId);
        _popUpGfx.iconColor = msSceneController.IconColor(tmpIcon, Color.white);
        _popUpGfx.iconTextureOffset = msSceneController.IconOffset(tmpIcon);
        _popUpGfx.iconTextureSize = msSceneController.IconSize(tmpIcon);
        _popUpGfx.title = _remoteNode.name;

        _remotePopUpGfx = msFactory.CreateRemoteControl(remote);
        _remotePopUpGfx.item.size = new Vector3(_popUpGfx.item.size.x, _popUpGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
        _remotePopUpGfx.item.transform.localPosition = new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.0f), _popUpGfx.item.transform.localPosition.z - 0.001f);
        _popUpGfx.list.AddItem(_remotePopUpGfx);

        _remotePopUpGfx.onNavigatorEvent = (remoteGfx, id, command) => press(navigator_node(_remoteNode.multimediaDevice[id].navigator, command));
        _remotePopUpGfx.onNumberCallback = (remoteGfx, id, number, eType) => press(key_node(_remoteNode.multimediaDevice[id], number, eType));
        _remotePopUpGfx.buildListViewElement = (remoteGfx, model, id, width) =>
        {
            syvelinIGui3dBaseController row = CreateGfxComponent(model.componentsSceneGraph[id], _m_resources);
            if (row != null)
            {
                row.item.size = new Vector3(width, row.item.size.y);
                remoteGfx.listView.AddItem(row);
            }
        };
        _remotePopUpGfx.destroyListView = remoteGfx =>
        {
            Clean();
            mvcList.Clear();
        };

        for (int i = 0; i < _remoteNode.multimediaDevice.Count; i++)
        {
            int source = i;
            MultimediaDevice device = _remoteNode.multimediaDevice[i];
            if (device.navigator != null)
            {
                foreach (ENavigatorCommand command in System.Enum.GetValues(typeof(ENavigatorCommand)))
                {
                    ENavigatorCommand shown = command;
                    hook(navigator_node(device.navigator, command), value => _remotePopUpGfx.setValue(value, source, shown));
                }
            }
            if (device.keyPad != null)
            {
                for (int k = 0; k < device.keyPad.Keys.Count; k++)
                {
                    int number = k;
                    hook(device.keyPad.Keys[k], value => _remotePopUpGfx.setValue(value, source, number, EKeyPadType.KeyPadLeft));
                }
            }
            if (device.more is KeyPad)
            {
                for (int k = 0; k < ((KeyPad)device.more).Keys.Count; k++)
                {
                    int number = k;
                    hook(((KeyPad)device.more).Keys[k], value => _remotePopUpGfx.setValue(value, source, number, EKeyPadType.KeyPadRight));
                }
            }
        }

        syvelin.Unity.Gui.System.ShowLayerPopUp(_popUpGfx);
        _popUpGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController popUp)
        {
            syvelin.Unity.Gui.System.HideLayerPopUp();
            Clean();
            mvcList.Clear();
            _remotePopUpGfx = null;
            _popUpGfx = null;
        };
    }

    private MultimediaDeviceModel device_model(MultimediaDevice device)
    {
        NavigationPadModel navigator = null;
        if (device.navigator != null)
        {
            NavigationPad pad = device.navigator;
            float t = pad.repeatTime;
            navigator = new NavigationPadModel();
            navigator.Init(icon_model(pad.Up, t), icon_model(pad.Down, t), icon_model(pad.Left, t), icon_model(pad.Right, t), icon_model(pad.Ok, t),
                icon_model(pad.F1, t), icon_model(pad.F2, t), icon_model(pad.F3, t), icon_model(pad.F4, t),
                icon_model(pad.Preset1, t), icon_model(pad.Preset2, t), icon_model(pad.Preset3, t), icon_model(pad.Preset4, t), icon_model(pad.Preset5, t), icon_model(pad.Preset6, t),
                icon_model(pad));
        }

        BaseModel more = null;
        if (device.more is ListView)
        {
            ListViewModel list = new ListViewModel(icon_model(device.more));
            foreach (Base component in ((ListView)device.more).components)
            {
                IconModel icon = icon_model(component) ?? new IconModel();
                list.AddComponentSceneGraph(component);
                list.AddComponent(icon.Icon, icon.IconTextureSize, icon.IconTextureOffset, icon.IconTextureColor, icon.IconSelected, icon.IconSelectedTextureSize, icon.IconSelectedTextureOffset, icon.IconSelectedTextureColor, icon.text, icon.isSwitch, icon.switchValue);
            }
            more = list;
        }
        else if (device.more is KeyPad)
        {
            more = keypad_model((KeyPad)device.more);
        }

        return new MultimediaDeviceModel(navigator, device.keyPad == null ? null : keypad_model(device.keyPad), device.title, icon_model(device), more);
    }

    private KeyPadModel keypad_model(KeyPad keyPad)
    {
        KeyPadModel model = new KeyPadModel(icon_model(keyPad));
        foreach (Base key in keyPad.Keys)
        {
            model.Keys.Add(icon_model(key) ?? new IconModel());
        }
        return model;
    }

    // the icons of a node (its second icon when selected); null for no node
    private IconModel icon_model(Base node, float repeatTime = -1)
    {
        if (node == null)
            return null;
        IconModel model = new IconModel();
        if (node.icons.Count > 0)
        {
            Icon icon = node.icons[0];
            Icon selected = node.icons.Count > 1 ? node.icons[1] : icon;
            model.Init(_m_resources.GetTexture2D(icon.srcId), msSceneController.IconSize(icon), msSceneController.IconOffset(icon), msSceneController.IconColor(icon, Color.white),
                _m_resources.GetTexture2D(selected.srcId), msSceneController.IconSize(selected), msSceneController.IconOffset(selected), msSceneController.IconColor(selected, Color.white),
                node.name, node is Switch, is_on(node), repeatTime);
        }
        return model;
    }

    private static Base navigator_node(NavigationPad pad, ENavigatorCommand command)
    {
        switch (command)
        {
            case ENavigatorCommand.up: return pad.Up;
            case ENavigatorCommand.down: return pad.Down;
            case ENavigatorCommand.left: return pad.Left;
            case ENavigatorCommand.rigth: return pad.Right;
            case ENavigatorCommand.click: return pad.Ok;
            case ENavigatorCommand.function0: return pad.F1;
            case ENavigatorCommand.function1: return pad.F2;
            case ENavigatorCommand.function2: return pad.F3;
            case ENavigatorCommand.function3: return pad.F4;
            case ENavigatorCommand.preset0: return pad.Preset1;
            case ENavigatorCommand.preset1: return pad.Preset2;
            case ENavigatorCommand.preset2: return pad.Preset3;
            case ENavigatorCommand.preset3: return pad.Preset4;
            case ENavigatorCommand.preset4: return pad.Preset5;
            case ENavigatorCommand.preset5: return pad.Preset6;
            default: return null;
        }
    }

    private static Base key_node(MultimediaDevice device, int number, EKeyPadType eType)
    {
        KeyPad keyPad = eType == EKeyPadType.KeyPadLeft ? device.keyPad : device.more as KeyPad;
        return keyPad != null && number >= 0 && number < keyPad.Keys.Count ? keyPad.Keys[number] : null;
    }

    private static bool is_on(Base node)
    {
        switch (node)
        {
            case Pulse pulse: return pulse.value != 0;
            case Switch sw: return sw.value != 0;
            case Scenario scenario: return scenario.value != 0;
            default: return false;
        }
    }

    // a press: a pulse goes to 1 and back to 0, a switch toggles, a scenario starts
    private static void press(Base node)
    {
        switch (node)
        {
            case Pulse pulse: pulse.SetValue(1); pulse.SetValue(0); break;
            case Switch sw: sw.SetValue(sw.value == 0 ? (byte)1 : (byte)0); break;
            case Scenario scenario: scenario.SetValue(1); break;
        }
    }

    // the node's own changes go to the gateway, the gateway's are shown while the popup is open
    private void hook(Base node, System.Action<bool> show)
    {
        if (node == null)
            return;
        node.onValueChangeCallback = (changed, eChanger) =>
        {
            if (eChanger == EChanger.Model)
                _eve.DispatchNodeValue(changed);
            else if (_remotePopUpGfx != null)
                show(is_on(changed));
        };
    }
}
