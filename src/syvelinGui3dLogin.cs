/*
 * Login form component. syvelinLogin2ItemProperties holds one saved entry's picture, colors, name,
 * host, user, password and favorite flag, and has a copy constructor. syvelinGui3dLogin gives the
 * GameObject to its controller in Awake, then subscribes to the controller's four text fields and
 * its Ok, Cancel, Prev and Next buttons. The handlers only change colors: a text field being
 * edited or a pressed button takes the skin's selection color, and ending an edit, cancelling it
 * or releasing a button restores syvelinGui3dSystem.backgroundColor.
 */
using UnityEngine;

public class syvelinLogin2ItemProperties
{
    public Texture2D texture = null;
    public Color    color = UnityEngine.Color.white;
    public Color    nameColor = UnityEngine.Color.white;
    public string   name = string.Empty;
    public string   host = string.Empty;
    public string   user = string.Empty;
    public string   password = string.Empty;
    public bool     favorite = false;

    public syvelinLogin2ItemProperties()
    {
    }

    /// <summary>
    /// Copies all eight fields. Texture2D is a reference type, so both objects then point at the
    /// same texture.
    /// </summary>
    public syvelinLogin2ItemProperties(syvelinLogin2ItemProperties source)
    {
        color = source.color;
        nameColor = source.nameColor;
        texture = source.texture;
        name = source.name;
        host = source.host;
        user = source.user;
        password = source.password;
        favorite = source.favorite;
    }
}

//-----------------------------------------------------------------------
//
//  MonoBehaviour for a login component
//
//-----------------------------------------------------------------------
public class syvelinGui3dLogin : MonoBehaviour
{ 
    //-------------------------------------------------------------------
    // private members
    //-------------------------------------------------------------------
    private syvelinGui3dLoginController _controller = new syvelinGui3dLoginController();

    //-------------------------------------------------------------------
    // public properties
    //-------------------------------------------------------------------
    public syvelinIGui3dLoginController syvelinController
    {
        get { return _controller; }
    }

    //-------------------------------------------------------------------
    // MonoBehaviour methods. Prefer Controller use to implement logic
    //-------------------------------------------------------------------
    void Awake()
    {
        //
        // Avoids new Unity3D critical bug
        // 
        useGUILayout = false;
        // Handlers are attached after onAwake and read textName, textHost, textUser, textPassword
        // and the buttons from the controller. All four text fields share the same three edit
        // handlers, which act on whichever text controller is passed in.
        _controller.onAwake(gameObject);
        _controller.textName.onEditBeginCallback += syvelin_OnEditBegin;
        _controller.textName.onEditCancelCallback += syvelin_OnEditCancel;
        _controller.textName.onEditEndCallback += syvelin_OnEditEnd;
        _controller.textHost.onEditBeginCallback += syvelin_OnEditBegin;
        _controller.textHost.onEditCancelCallback += syvelin_OnEditCancel;
        _controller.textHost.onEditEndCallback += syvelin_OnEditEnd;
        _controller.textUser.onEditBeginCallback += syvelin_OnEditBegin;
        _controller.textUser.onEditCancelCallback += syvelin_OnEditCancel;
        _controller.textUser.onEditEndCallback += syvelin_OnEditEnd;
        _controller.textPassword.onEditBeginCallback += syvelin_OnEditBegin;
        _controller.textPassword.onEditCancelCallback += syvelin_OnEditCancel;
        _controller.textPassword.onEditEndCallback += syvelin_OnEditEnd;
        _controller.btnCancel.onDownCallback += syvelin_OnCancelDown;
        _controller.btnCancel.onUpCallback += syvelin_OnCancelUp;
        _controller.btnCancel.onClickedCallback += syvelin_OnCancelClicked;
        _controller.btnOk.onDownCallback += syvelin_OnOkDown;
        _controller.btnOk.onUpCallback += syvelin_OnOkUp;
        _controller.btnOk.onClickedCallback += syvelin_OnOkClicked;
        // Prev and Next get only down and up handlers, both shared, so they highlight while
        // pressed; no click handler is attached to them here.
        _controller.btnPrev.onUpCallback += syvelin_OnNextPrevUp;
        _controller.btnPrev.onDownCallback += syvelin_OnNextPrevDown;
        _controller.btnNext.onUpCallback += syvelin_OnNextPrevUp;
        _controller.btnNext.onDownCallback += syvelin_OnNextPrevDown;
    }

    //
    // called on destroy of object
    //
    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    //
    // called once after awake
    //
    void Start()
    {
    }

    //
    // called every time the frame is updated
    //
    void Update()
    {
    }

    /// <summary>
    /// Each time the component is enabled, the four buttons are reset to the background color. A
    /// button disabled while held down in the selection color therefore does not come back
    /// highlighted.
    /// </summary>
    void OnEnable()
    {
        _controller.btnCancel.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _controller.btnOk.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _controller.btnPrev.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _controller.btnNext.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The controller passed in is the text field that raised the event, so one handler serves all
    /// four fields.
    /// </summary>
    void syvelin_OnEditBegin(syvelinIGui3dTextController oText)
    {
        oText.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnEditCancel(syvelinIGui3dTextController oText)
    {
        oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    /// <summary>
    /// Ending an edit restores the same color as cancelling it.
    /// </summary>
    void syvelin_OnEditEnd(syvelinIGui3dTextController oText)
    {
        oText.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    /// <summary>
    /// Down and up on Ok and Cancel mirror each other: down sets the selection color and up
    /// restores the background color.
    /// </summary>
    void syvelin_OnOkDown(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnOkUp(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnOkClicked(syvelinIGui3dButtonController oBtn)
    {
    }

    void syvelin_OnCancelDown(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnCancelUp(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }

    void syvelin_OnCancelClicked(syvelinIGui3dButtonController oBtn)
    {
    }

    /// <summary>
    /// Shared by Prev and Next; oBtn says which of the two was pressed.
    /// </summary>
    void syvelin_OnNextPrevDown(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
    }

    void syvelin_OnNextPrevUp(syvelinIGui3dButtonController oBtn)
    {
        oBtn.item.mesh.color = syvelinGui3dSystem.backgroundColor;
    }
}
