/*
 * Binds a Seat scene node to its 3D seat picker control and keeps the two in step. The constructor
 * subscribes to the node, to its optional dynamic, seatID and seatName children, to the picker and
 * to the global edit mode. Destroy removes the node and edit-mode subscriptions and clears the
 * references that isValid checks. The dynamic child's JSON text fills both the picker and
 * stringList, and picking an item writes that entry's id and name into seatID and seatName.
 * Changes raised by the model are forwarded through _eve, while changes marked Eve are handled
 * locally.
 */
using System.Collections.Generic;
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using fastJSON;
using syvelin.Unity;

public class seatMVController : IBaseMVController
{
  private Seat _seatNode;
  private IEveClientController _eve;
  private syvelinIGui3dEveSeatProController _seatGfx;

  /// <summary>
  /// Entries behind the picker, in the same order as its items, so a selected index maps directly
  /// to an id and a name. parseJson replaces the whole list.
  /// </summary>
  private List<StringListDataModel> stringList = new List<StringListDataModel>();
  private msSceneController _msSceneController;
  private ResourcesManager _m_resources;

  public seatMVController(Seat seatNode, IEveClientController eve, syvelinIGui3dEveSeatProController seatGfx, ResourcesManager m_resources, msSceneController msSceneController = null)
  {
    _seatNode = seatNode;
    _eve = eve;

    _seatGfx = seatGfx;
    _msSceneController = msSceneController;
    _m_resources = m_resources;

    // Applies the current mode before subscribing, so the control starts in the right state even
    // if the mode never changes again.
    onChangeEditMode(msUtility.editMode);
    msUtility.onChangeEditMode += onChangeEditMode;

    if (_seatNode != null && _seatGfx != null)
    {
      _seatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
      _seatNode.onValueChangeCallback += onValueChangeCallback;

      // Copies the node's current hide and disable flags onto the control once, because the
      // callback only fires on later changes.
      onGuiBehaviourChangeCallback(_seatNode);

      _seatGfx.onSelectionChangedCallback += delegate(syvelinIGui3dEveSeatProController sender)
      {
        int index = sender.selectedItem;
        // The index must be below the number of parsed entries, so with no parsed data nothing is
        // written.
        if (stringList != null && stringList.Count > index)
        {
          if (_seatNode.seatID != null) _seatNode.seatID.SetValue(stringList[index].id);
          if (_seatNode.seatName != null) _seatNode.seatName.SetValue(stringList[index].name);
        }
      };

      _seatGfx.onClickComponentCallback += onBuildOptions;

      if (_seatNode.dynamic != null)
      {
        // Subscribes first and then parses the value already present, so the picker is filled at
        // start and again whenever a new value arrives from Eve.
        _seatNode.dynamic.onValueChangeCallback += onDynamicValueChangeCallback;
        // Populate programmaticly
        parseJson(_seatNode.dynamic.value);
      }

      if (_seatNode.seatID != null)
      {
        _seatNode.seatID.onValueChangeCallback += onSeatIDValueChangeCallback;
      }

      if (_seatNode.seatName != null)
      {
        _seatNode.seatName.onValueChangeCallback += onSeatNameValueChangeCallback;
      }

      // Needs _m_resources and at least one entry in the node's icons.
      SetIcon();
    }
  }

  #region Properties

  public Seat SeatNode
  {
    get { return _seatNode; }
  }

  public IEveClientController Eve
  {
    get { return _eve; }
  }

  public syvelinIGui3dEveSeatProController SeatGfx
  {
    get { return _seatGfx; }
  }

  public syvelinIGui3dBaseController baseGfx
  {
    get { return _seatGfx; }
  }

  /// <summary>
  /// Falls back to "-1" once Destroy has cleared the node.
  /// </summary>
  public string referenceID
  {
    get
    {
      if (_seatNode != null) return _seatNode.reference;
      return "-1";
    }
  }

  #endregion

  #region Methods

  /// <summary>
  /// The three references are cleared last, so any callback that still arrives finds isValid false
  /// and returns.
  /// </summary>
  public void Destroy()
  {
    msUtility.onChangeEditMode -= onChangeEditMode;

    if (_seatNode != null)
    {
      _seatNode.onValueChangeCallback -= onValueChangeCallback;
      _seatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;

      if (_seatNode.dynamic != null) _seatNode.dynamic.onValueChangeCallback -= onDynamicValueChangeCallback;

      if (_seatNode.seatID != null) _seatNode.seatID.onValueChangeCallback -= onSeatIDValueChangeCallback;

      if (_seatNode.seatName != null) _seatNode.seatName.onValueChangeCallback -= onSeatNameValueChangeCallback;
    }

    _eve = null;
    _seatNode = null;
    _seatGfx = null;
  }

  public void UpdatePresentation()
  {
    if (_seatGfx != null)
    {
      _seatGfx.Update();
    }
  }

  #endregion

  #region Business NODE callbacks

  void onGuiBehaviourChangeCallback(Base sender)
  {
    _seatGfx.IsHide = sender.isHide;
    _seatGfx.IsDisable = sender.isDisable;
  }

  /// <summary>
  /// Only changes marked Model are dispatched through _eve. A change marked Eve is not dispatched
  /// again.
  /// </summary>
  void onValueChangeCallback(Base sender, EChanger eChanger)
  {
    if (!isValid())
      return;

    Seat node = sender as Seat;
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchNodeValue(sender);
        break;
      case EChanger.Eve:
        break;
    }
  }

  void onDynamicValueChangeCallback(Base sender, EChanger eChanger)
  {
    if (!isValid())
      return;

    Dynamic node = sender as Dynamic;
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchNodeValue(sender);
        break;
      case EChanger.Eve:
        // A new JSON text from Eve rebuilds the picker list.
        parseJson(node.value);
        break;
    }
  }

  void onSeatIDValueChangeCallback(Base sender, EChanger eChanger)
  {
    if (!isValid())
      return;

    Info node = sender as Info;
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchNodeValue(sender);
        break;
      case EChanger.Eve:
        break;
    }
  }

  void onSeatNameValueChangeCallback(Base sender, EChanger eChanger)
  {
    if (!isValid())
      return;

    Info node = sender as Info;
    switch (eChanger)
    {
      case EChanger.Model:
        _eve.DispatchNodeValue(sender);
        break;
      case EChanger.Eve:
        break;
    }
  }

  #endregion
                               
  #region Android callbacks (Interface)


  /// <summary>
  /// Timer and EditUI turn timer mode on, and Info, Normal and Recording turn it off. Any other
  /// mode leaves it as it is.
  /// </summary>
  private void onChangeEditMode(EEditMode mode)
  {
    switch (mode)
    {
      case EEditMode.Info:
        if (_seatGfx != null)
          _seatGfx.isTimerMode = false;
        break;
      case EEditMode.Normal:
        if (_seatGfx != null)
          _seatGfx.isTimerMode = false;
        break;
      case EEditMode.Recording:
        if (_seatGfx != null)
          _seatGfx.isTimerMode = false;
        break;
      case EEditMode.Timer:
      case EEditMode.EditUI:
        if (_seatGfx != null)
          _seatGfx.isTimerMode = true;
        break;
    }
  }

  #endregion

  #region Private methods
  private bool isValid()
  {
    return _seatGfx != null && _eve != null && _seatNode != null;
  }

  /// <summary>
  /// Only EditUI opens an editor, and Timer does nothing here. Removing the seat detaches the node
  /// from its parent and, when a scene controller was given, refreshes the current node view.
  /// </summary>
  private void onBuildOptions()
  {
    switch (msUtility.editMode)
    {
      case EEditMode.Timer:
        break;

      case EEditMode.EditUI:
        editUIMVController editUI = new editUIMVController(_seatNode, _seatGfx, true);
        editUI.onRemoveClicked = delegate(editUIMVController sender)
        {
          _seatNode.parent.RemoveChild(_seatNode);
          if (_msSceneController != null) _msSceneController.RefreshCurrentNode();
        };
        break;
    }
  }

  /// <summary>
  /// Expects an object with "data" and "type" keys. Empty text, or a parse result that is not an
  /// object, is ignored.
  /// </summary>
  private void parseJson(string value)
  {
    if (!string.IsNullOrEmpty(value))
    {
      Dictionary<string, object> dict = JSON.Parse(value) as Dictionary<string, object>;
      if (dict != null)
      {
        if (dict.ContainsKey("data") == true && dict.ContainsKey("type") == true)
        {
          List<object> list = dict["data"] as List<object>;
          string type = dict["type"] as string;

          // The picker is cleared before the type is checked, so an unknown type leaves the picker
          // empty while stringList keeps its earlier entries.
          _seatGfx.ClearAllItems();
          switch (type)
          {
            case "stringlist":
              stringList = new List<StringListDataModel>();
              // Data is a flat list of alternating id and name, read in steps of two. For example,
              // ["a","Kitchen","b","Hall"] gives the entries (a, Kitchen) and (b, Hall).
              for (int i = 0; i < list.Count; i += 2)
              {
                StringListDataModel model = new StringListDataModel();
                model.id = list[i] as string;
                model.name = list[i + 1] as string;
                stringList.Add(model);
              }

              foreach (var model in stringList)
              {
                if (_m_resources != null && _seatNode != null)
                  _seatGfx.AddItem(model.name,
                    new Color32(_seatNode.icons[0].color.r, _seatNode.icons[0].color.g,
                    _seatNode.icons[0].color.b,
                    _seatNode.icons[0].color.a),
                    _m_resources.GetTexture2D(_seatNode.icons[0].srcId),
                    msUtility.textureTransform(
                    _seatNode.icons[0].textureTransform.size,
                    _seatNode.icons[0].textureTransform.offset));
              }
              SetIcon();
              break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Builds the label icon from the node's first icon entry.
  /// </summary>
  void SetIcon()
  {
    IconModel iconLabelModel = new IconModel();

    iconLabelModel.Icon = _m_resources.GetTexture2D(_seatNode.icons[0].srcId);

    Vector4 texTransform = msUtility.textureTransform(_seatNode.icons[0].textureTransform.size, _seatNode.icons[0].textureTransform.offset);
    // The transform holds size in x and y and offset in z and w. These are split into the two
    // Vector3 fields, with z left at 0.
    iconLabelModel.IconTextureSize = new Vector3(texTransform.x, texTransform.y);
    iconLabelModel.IconTextureOffset = new Vector3(texTransform.z, texTransform.w);
    iconLabelModel.IconTextureColor = new Color32(_seatNode.icons[0].color.r, _seatNode.icons[0].color.g, _seatNode.icons[0].color.b, _seatNode.icons[0].color.a);

    _seatGfx.SetIcon(iconLabelModel);
  }
  #endregion
}
