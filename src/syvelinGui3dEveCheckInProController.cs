/*
 * Manages a panel that lists check-in users in a scrollable vertical list and shows a faint "No
 * users" placeholder until the first rows are added. addUsers turns each CheckInUserModel into a
 * clickable row. Clicking a row opens an edit popup built by createEditUserUI, and the popup's
 * back action writes the edited name and surname into the matching row. The popups and the edit
 * view are kept in fields so the layer and transparency callbacks and onDestroy can reach them.
 * They are null-checked because they are absent until an edit begins. onAwake must run before
 * anything else, since it creates the list every other method uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class syvelinGui3dEveCheckInProController : syvelinIGui3dEveCheckInProController
{
    #region INTERNAL VARIABLES
    /// <summary>
    /// Scrollable list holding one row per user; it is created in onAwake and used by the layout,
    /// the callbacks and onDestroy.
    /// </summary>
    syvelinIGui3dListProController _userList = null;

    /// <summary>
    /// Edit popup currently open; set by createEditUserUI and set back to null by its back action.
    /// </summary>
    syvelinIGui3dEvePopUpProController popUpEdit;
    /// <summary>
    /// Scheduler popup opened from the Access scheduling row; created on demand and cleared by its
    /// own back action.
    /// </summary>
    syvelinIGui3dEvePopUpProController popUpScheduler;
    /// <summary>
    /// Edit view placed inside the edit popup; replaced on every createEditUserUI call.
    /// </summary>
    syvelinIGui3dEveEditLoginProController _editUser;

    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// Set in onAwake to base zHeight minus 0.001 and added to the base value in zHeight.
    /// </summary>
    float _zHeight = 0;
    #endregion
    #region Properties

    #region BASE PROPERTIES
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }
    #endregion
    #endregion
    #region Update
    public void Update()
    {
        _base.Update();

        update_presentation();
    }
    #endregion

    #region INITIALIZATION
    public void onAwake( MonoBehaviour behaviour )
    {
        // Base cotroller initialization
        _base.onAwake( behaviour );

        _base.onGfxStateCallback += this.onGfxState;

        item.onScreenChangedCallback += this.onScreenChanged;
        item.onLayerChangedCallback += this.onLayerChanged;
        item.onSizeChangedCallback += this.onSizeChanged;
        item.onTransparencyCallback += this.onTransparencyChanged;

        // Background texture tinted with skin color B; update_presentation sets its textureSize
        // from the panel height.
        item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

        text.anchor = TextAnchor.MiddleLeft;
        // The anchor is assigned twice, and the later MiddleCenter is the one in effect. It
        // centres this placeholder, white at alpha 0.2, which addUsers clears once the list has
        // rows.
        text.text = "No users";
        text.color = new Color( 1, 1, 1, 0.2f );
        text.anchor = TextAnchor.MiddleCenter;
        text.Update();

        text.Update();

        

        Vector3 zPos = Vector3.zero;
        zPos.z = _base.zHeight + -0.001f;

        // The list is parented to the panel item with a fully transparent background, so the
        // panel's own background shows behind the rows. It is vertical and scrollable, with its
        // scroll bar active.
        _userList = syvelin.Unity.Gui.System.CreateList();
        _userList.item.transform.parent = _base.item.transform;
        _userList.item.mesh.texture = null;
        _userList.item.mesh.color = new Color( 0, 0, 0, 0 );
        _userList.item.name = "List";
        _userList.horizontal = false;
        _userList.scrollBar.item.isActive = true;
        _userList.outline = false;
        _userList.centerItems = false;
        _userList.scrollable = true;

        _zHeight = zPos.z;
    }

    public void onDestroy()
    {
        // The popups are created through the factory without being parented here, so they are
        // destroyed explicitly before the rows and the base controller.
        if(popUpEdit !=null)
        {
            UnityEngine.Object.Destroy( popUpEdit.item.gameObject );
            popUpEdit = null;
        }

        if(popUpScheduler!=null)
        {
            UnityEngine.Object.Destroy(popUpScheduler.item.gameObject);
            popUpScheduler = null;
        }

        // Clears the user rows from the list before the base controller is torn down.
        _userList.RemoveAllItems( true );

        _base.onDestroy();
    }
    #endregion

    #region BASE CALLBACK FUNCTIONS
    void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    void onLayerChanged( GameObject oObj, int previousLayer )
    {
        // The popups and the edit view follow the panel's layer only while they exist.
        if(popUpScheduler!=null)
            popUpScheduler.item.layer = oObj.layer;

        if(popUpEdit!=null)
            popUpEdit.item.layer = oObj.layer;

        if(_editUser != null)
            _editUser.item.layer = oObj.layer;

        _userList.item.layer = oObj.layer;
    }

    void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    void onTransparencyChanged( float transparency )
    {
        if(popUpEdit!=null)
            popUpEdit.item.transparency = transparency;

        if(popUpScheduler!=null)
            popUpScheduler.item.transparency = transparency;
        if(_editUser != null)
            _editUser.item.transparency = transparency;
        _userList.item.transparency = transparency;
    }
    #endregion
    #region CALLBACK EVENTS
    void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
    {
    }
    #endregion

    /// <summary>
    /// Sets textureSize y to the number of row heights in the panel height; for example, 0.5 / 0.1
    /// gives (1, 5).
    /// </summary>
    void update_presentation()
    {
        _base.item.mesh.textureSize = new Vector2( 1,_base.item.size.y/msUtility.CalculateHeightRow( 0 ));

        _userList.item.size = _base.item.size;
        // The list was just given the panel's size, so both offsets evaluate to 0 and the list
        // sits at the panel origin at z -0.001, in front of it.
        _userList.item.transform.localPosition = new Vector3( (_base.item.size.x - _userList.item.size.x) / 2f, -( _base.item.size.y - _userList.item.size.y ) / 2f, -0.001f );

        // The placeholder font size comes from the list size with the small preset.
        text.fontSize = msUtility.CalculateFontSize( ( Vector2 )_userList.item.size, msUtility.EFontSize.small , 1f);
        text.Update();

        // Stripes are recomputed in list order on every layout, so the first child always gets
        // color A and colors alternate from there, whatever order rows were added in.
        bool editRowBackgroundA = true;
        foreach (var item in _userList.children)
        {
            item.item.size = new Vector3( _userList.item.size.x,
                msUtility.CalculateHeightRow( 0 ) );

            if (editRowBackgroundA)
            {
                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            }
            editRowBackgroundA = !editRowBackgroundA;
        }

        _userList.Reorder( false );
        _userList.Update();
    }

    /// <summary>
    /// For each model, creates a row named name_surname and labelled "name surname", with the model
    /// stored as its data. Clicking the row opens the edit popup for that same model object. An
    /// empty input adds nothing, and the placeholder is cleared only if the list then has at least
    /// one child.
    /// </summary>
    public void addUsers( List<CheckInUserModel> users )
    {
        foreach( var user in users )
        {
            syvelinIGui3dEveRowUserProController rowController = msFactory.CreateRowUser( user.name + "_" + user.surname );
            rowController.baseItemRow.label = user.name + " " + user.surname;
            rowController.baseItemRow.PercentualAreaRegion = (100f);
            rowController.baseItemRow.isArrowSubMenuVisible = true;
            rowController.data = user;
            rowController.onClickedCallback = ( sender ) =>
            {
                createEditUserUI( sender.data, false );
            };
            _userList.AddItem( rowController, null );
        }

        if(_userList.children.Count>0)
        {
            _base.text.text = string.Empty;
            _base.text.Update();
        }

        update_presentation();
    }

    /// <summary>
    /// Wraps a single model in a one-element list so it takes the same row-creation and layout
    /// path.
    /// </summary>
    public void addUser( CheckInUserModel user )
    {
        addUsers( new List<CheckInUserModel>() {user} );
    }

    public void removeUser( CheckInUserModel userToRemove )
    {

    }

    /// <summary>
    /// Starts the add-user flow with a blank model: id "-1", empty name and surname, both dates set
    /// to now and a new CheckInWeek. isNewUser true makes the popup's back action append a row for
    /// it.
    /// </summary>
    public void addNewUserWithUI()
    {
        createEditUserUI( new CheckInUserModel( "-1", string.Empty, string.Empty, DateTime.Now, DateTime.Now, new CheckInWeek() ),true );
    }

    /// <summary>
    /// Builds the edit popup for userData: a title, an edit view with five rows and a back action
    /// that commits the edits. The locals name, surname, from, to and checkInWeek are captured by
    /// the lambdas below. The Name and Surname handlers update both these locals and userData,
    /// while from, to and checkInWeek keep the values read here.
    /// </summary>
    private void createEditUserUI( CheckInUserModel userData,bool isNewUser )
    {
        string name = userData.name;
        string surname = userData.surname;
        DateTime from = userData.from;
        DateTime to = userData.to;
        CheckInWeek checkInWeek = userData.week;

        // A new edit view is created on each call and kept in _editUser so layer and transparency
        // changes reach it.
        _editUser = msFactory.CreateEditLogin();

        popUpEdit = msFactory.CreatePopUp();
        popUpEdit.item.name = "popUpEdit";
        popUpEdit.item.layer = _base.item.layer;
        popUpEdit.item.transparency = _base.item.transparency;
        popUpEdit.item.size = new Vector3( _base.item.size.x, _base.item.size.y );
        popUpEdit.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft );
        // Keeps the screen-aligned x and y but sets z to 0.1 below the panel's local z, the
        // direction these controllers use to place children in front.
        popUpEdit.item.transform.localPosition = new Vector3( popUpEdit.item.transform.localPosition.x, popUpEdit.item.transform.localPosition.y, _base.item.transform.localPosition.z - 0.1f );

        popUpEdit.iconTexture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The icon atlas entry is unpacked with its size from x, y and its offset from z, w.
        Vector4 data = syvelin.Unity.Gui.System.skin.icons.Get( "edit" );
        popUpEdit.iconTextureSize = new Vector2( data.x, data.y );
        popUpEdit.iconTextureOffset = new Vector2( data.z, data.w );
        popUpEdit.iconTextureScale = new Vector2( 0.6f, 0.6f );
        popUpEdit.iconColor = Color.white;

        popUpEdit.title = userData.name + " " + userData.surname;
        // On back, the row whose data is this exact object (reference comparison, not field
        // equality) gets a new model with the same id and the captured name, surname, dates and
        // week, and its label and object name are refreshed. For a new user no row holds the blank
        // model, so nothing matches and addUser appends a model with id "-1" instead.
        popUpEdit.onClickBack += ( sender ) =>
        {
            var items = _userList.children;
            foreach( var item in items )
            {
                var user = item as syvelinIGui3dEveRowUserProController;
                if( user != null )
                {
                    if( object.ReferenceEquals( user.data, userData ) )
                    {
                        user.data = new CheckInUserModel( userData.id, name, surname, from, to, checkInWeek );

                        user.baseItemRow.label = user.data.name + " " + user.data.surname;
                        user.item.name = user.data.name + "_" + user.data.surname;
                        user.Update();
                    }
                }
            }

            if(isNewUser)
            {
                addUser( new CheckInUserModel( "-1", name, surname, from, to, checkInWeek ) );
            }

            // Once the field is cleared, onDestroy and the layer and transparency callbacks no
            // longer reach this popup.
            popUpEdit = null;
        };

        // Rows are created in this order, which is also their order in the edit view; their
        // backgrounds alternate A, B, A, B, A.
        EEditLoginRow[] rowTypes = new EEditLoginRow[]{
            EEditLoginRow.Name,
            EEditLoginRow.Surname,
            EEditLoginRow.AccessScheduling,
            EEditLoginRow.AccessZones,
            EEditLoginRow.DeleteLogin
        };

        bool editRowBackgroundA = true;
        foreach( EEditLoginRow rowType in rowTypes )
        {
            syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow( rowType.ToString() );
            row.rowType = rowType;
            row.item.size = new Vector3( _base.item.size.x, msUtility.CalculateHeightRow( 0 ) );

            if (editRowBackgroundA)
            {
                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            }
            editRowBackgroundA = !editRowBackgroundA;

            switch( rowType )
            {
            case EEditLoginRow.Name:
                row.text.text = "Name";
                row.isTextEditable = true;
                row.isPassword = false;
                row.setText( userData.name, "Name", TextAnchor.MiddleCenter );
                // Edits are applied at once to userData, the object stored on the row, and the
                // popup title follows each change; the local copy is what the back action commits.
                row.onTextChange = ( sender, value ) =>
                {
                    userData.name = value;
                    name = value;
                    popUpEdit.title = userData.name + " " + userData.surname;
                };
            break;
            case EEditLoginRow.Surname:
                row.text.text = "Surname";
                row.isTextEditable = true;
                row.isPassword = false;
                row.setText( userData.surname, "Surname", TextAnchor.MiddleCenter );
                row.onTextChange = ( sender, value ) =>
                {
                    userData.surname = value;
                    surname = value;
                    popUpEdit.title = userData.name + " " + userData.surname;
                };
            break;
            case EEditLoginRow.AccessScheduling:
                row.text.text = "Access scheduling";
                row.isTextEditable = false;
                row.isPassword = false;
                IconModel schedulingIcon = new IconModel();
                schedulingIcon.Icon = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
                schedulingIcon.IconTextureColor = Color.white;
                schedulingIcon.IconTextureSize = Vector2.one;
                schedulingIcon.IconTextureOffset = Vector2.zero;
                row.setComponentIcon( schedulingIcon, 0.75f );

                // The scheduler popup is created on the first click and reused while it is open,
                // and each click adds one more scheduler item to its list. Its z is set 0.1 in
                // front of the edit popup, so this handler needs popUpEdit to be non-null.
                row.onClickedComponent += ( sender ) =>
                {
                    if ( popUpScheduler == null )
                    {
                        popUpScheduler = msFactory.CreatePopUp();
                        popUpScheduler.item.name = "popUpScheduler";
                        popUpScheduler.item.size = new Vector3( _base.item.size.x, _base.item.size.y );
                        popUpScheduler.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft );
                        popUpScheduler.item.transform.localPosition = new Vector3( popUpScheduler.item.transform.localPosition.x, popUpScheduler.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.1f );
                        popUpScheduler.iconTexture = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
                        popUpScheduler.iconColor = Color.white;
                        popUpScheduler.title = userData.name + " " + userData.surname;
                        popUpScheduler.onClickBack += ( senders ) =>
                        {
                            // Clearing the field makes the next click create a new scheduler
                            // popup.
                            popUpScheduler = null;
                        };
                        popUpScheduler.item.layer = _base.item.layer;
                        popUpScheduler.item.transparency = _base.item.transparency;
                    }

                    var _scheduler = msFactory.CreateSheduler();
                    _scheduler.item.name = "_scheduler";
                    _scheduler.Update();
                    popUpScheduler.list.AddItem( _scheduler, null );
                    popUpScheduler.Update();
                };
            break;
            case EEditLoginRow.AccessZones:
                row.text.text = "Access zones";
                row.isTextEditable = false;
                row.isPassword = false;
                IconModel zonesIcon = new IconModel();
                zonesIcon.Icon = syvelin.Unity.Gui.System.skin.accessZoneTexture;
                zonesIcon.IconTextureColor = Color.white;
                zonesIcon.IconTextureSize = Vector2.one;
                zonesIcon.IconTextureOffset = Vector2.zero;
                row.setComponentIcon( zonesIcon, 0.75f );

                row.onClickedComponent += ( sender ) =>
                {
                };
            break;
            case EEditLoginRow.DeleteLogin:
                row.text.text = "Delete";
                row.isTextEditable = false;
                row.isPassword = false;
                IconModel deleteIcon = new IconModel();
                deleteIcon.Icon = syvelin.Unity.Gui.System.skin.trashTexture;
                deleteIcon.IconTextureColor = Color.red;
                deleteIcon.IconTextureSize = Vector2.one;
                deleteIcon.IconTextureOffset = Vector2.zero;
                row.setComponentIcon( deleteIcon, 0.75f );

                row.onClickedComponent += ( sender ) =>
                {
                };
            break;
            }

            row.text.Update();
            row.Update();
            // Each configured row is handed to the edit view, which is added to the popup list
            // once all five rows are in.
            _editUser.AddEditRow( row );
        }

        popUpEdit.list.AddItem( _editUser, null );
        popUpEdit.Update();
    }

    public CheckInUserModel createNewUser()
    {
        CheckInUserModel user = null;
        return user;
    }
}
