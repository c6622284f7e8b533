/*
 * Wraps a syvelinGui3dLogin2Controller behind an API built on plain Login records. AddLogin turns
 * hex colour strings and optional image bytes into item properties. The base controller's remove,
 * change, favourite and start-login events are turned back into Login records and passed to
 * whichever single callback the caller has set. onAwake must run first, since it wires those
 * events and reads zHeight from the base. Update and onDestroy only forward to the base.
 */
using System.Security.Cryptography;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dLoginProController : syvelinIGui3dLoginProController
{
    
    /// <summary>
    /// Copied from the base once, at the end of onAwake. Later changes in the base are not picked
    /// up.
    /// </summary>
    private float _zHeight;
    
    
    private MonoBehaviour _behaviour = null;  
    /// <summary>
    /// Each callback slot holds one delegate set through its property. Assigning a new one replaces
    /// the old one. While a slot is null, the matching base event is ignored without building a
    /// Login.
    /// </summary>
    private syvelinGui3dLoginProEvent _onConnectLoginCallback = null;
    private syvelinGui3dLoginProEvent _onRemovedLoginCallback = null;
    private syvelinGui3dLoginProEvent _onFavoriteCallback = null;
    private syvelinGui3dLoginProChangeEvent _onChangeLoginCallback = null;
    
    private syvelinGui3dLogin2Controller _base = new syvelinGui3dLogin2Controller();
    #region Nested Types

    /// <summary>
    /// Record of one saved login. Colours are hex strings defaulting to "FFFFFFFF", and the image
    /// is encoded bytes or null. All values are fixed at construction.
    /// </summary>
    public class Login
    {
        private bool                m_isFavorite = false;
        private string              m_connectionName = string.Empty;
        private string              m_hostAddress = string.Empty;
        private string              m_userName = string.Empty;
        private string              m_userPassword = string.Empty;
        private byte[]              m_image = null;
        private string              m_color = "FFFFFFFF";
        private string              m_colorName = "FFFFFFFF";

        public  string              connectionName { get { return m_connectionName; } }
        public  string              hostAddress { get { return m_hostAddress; } }
        public  string              userName { get { return m_userName; } }
        public  string              userPassword { get { return m_userPassword; } }
        public  bool                isFavorite { get { return m_isFavorite; } }
        public  string              color { get { return m_color; } }
        public  string              colorName { get { return m_colorName; } }
        public  byte[]              image { get { return m_image; } }

        public Login (string connectionName, string hostAddress, string userName, string userPassword, bool isFavorite, string color = "FFFFFFFF", string colorName = "FFFFFFFF", byte[] image = null)
        {
            m_connectionName = connectionName;
            m_hostAddress = hostAddress;
            m_userName = userName;
            m_userPassword = userPassword;
            m_isFavorite = isFavorite;
            m_color = color;
            m_colorName = colorName;
            m_image = image;
        }

        public override string ToString ()
        {
            return string.Format ("[Login: connectionName={0}, hostAddress={1}, userName={2}, userPassword={3}, isFavorite={4}, color={5}, colorName={6}, image={7}]", 
                                   connectionName, hostAddress, userName, userPassword, isFavorite, color, colorName, image);
        }
    }
    #endregion

    #region syvelinIGui3dLoginProController implementation
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }




    public float zHeight { get { return _zHeight; } }


    public void Update ()
    {
        update_presentation();
    }
    
    /// <summary>
    /// The image bytes choose the texture. Null or an empty array gives the skin's default login
    /// background, and any other bytes are decoded into a new texture. The return value is the name
    /// read back from the item the base created, not login.connectionName.
    /// </summary>
    public string AddLogin (Login login)
    {
        syvelinLogin2ItemProperties nProperties = new syvelinLogin2ItemProperties ();
        nProperties.name = login.connectionName;
        nProperties.host = login.hostAddress;
        nProperties.user = login.userName;
        nProperties.password = login.userPassword;
        nProperties.favorite = login.isFavorite;
        nProperties.color = syvelinMathUtility.ColorFromHex(login.color);
        nProperties.nameColor = syvelinMathUtility.ColorFromHex(login.colorName);

        if (login.image == null) {
            nProperties.texture = syvelinGui3dSystem.skin.eveBackgroundgButtonLogin;
        } else if (login.image.Length > 0) {
            // The 0-by-0 texture is only a target. Unity's LoadImage replaces its size and pixels
            // with the decoded image.
            nProperties.texture = new Texture2D (0, 0, TextureFormat.RGB24, false);
            nProperties.texture.LoadImage (login.image);
        } else {
            nProperties.texture = syvelinGui3dSystem.skin.eveBackgroundgButtonLogin;
        }
        
        syvelinIGui3dLogin2ItemController pLogin = _base.AddLogin (nProperties);

        return pLogin.properties.name;
    }
    
    public bool RemoveLogin (string connectionName)
    {
        // Passes straight through to the base and returns its result.
        return _base.RemoveLogin (connectionName);
    }
    
    
    public syvelinGui3dLoginProEvent onConnectLoginCallback {
        set {
            _onConnectLoginCallback = value;
        }
        get {
            return _onConnectLoginCallback;
        }
    }
    public syvelinGui3dLoginProEvent onRemovedLoginCallback {
        set {
            _onRemovedLoginCallback = value;
        }
        get {
            return _onRemovedLoginCallback;
        }
    }
    public syvelinGui3dLoginProEvent onFavoriteCallback {
        set {
            _onFavoriteCallback = value;
        }
        get {
            return _onFavoriteCallback;
        }
    }
    public syvelinGui3dLoginProChangeEvent onChangeLoginCallback {
        set {
            _onChangeLoginCallback = value;
        }
        get {
            return _onChangeLoginCallback;
        }
    }
    #endregion

    #region Object Methods

    public void onAwake (MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        
        _base.onAwake (_behaviour.gameObject);
        
        // Removes any click handler from the centre of the title bar.
        _base.titleBar.center.onClickedCallback = null;
        

        // Each event handler encodes the texture to PNG only when it is not the skin's default
        // background, and passes null otherwise. This mirrors AddLogin, where a null image maps
        // back to that default.
        _base.onRemoveCallback += delegate (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) {
            if (_onRemovedLoginCallback != null) {
                byte[] nPNG = null;

                if (item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin) {
                    nPNG = item.properties.texture.EncodeToPNG ();
                }


                Login login = new Login (
                    item.properties.name,
                    item.properties.host,
                    item.properties.user,
                    item.properties.password,
                    item.properties.favorite,
                    syvelinMathUtility.ColorToHex (item.properties.color),
                    syvelinMathUtility.ColorToHex (item.properties.nameColor),
                    nPNG
                    );

                _onRemovedLoginCallback (this, login);
            }
        };

        // Builds two records, one from the item's current properties and one from oldProperties,
        // and passes both to the change callback.
        _base.onChangedCallback += delegate (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties) {
            if (_onChangeLoginCallback != null) {
                
                byte[] nPNG = null;
                if (item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin) {
                    nPNG = item.properties.texture.EncodeToPNG ();
                }
                
                Login login = new Login (
                    item.properties.name,
                    item.properties.host,
                    item.properties.user,
                    item.properties.password,
                    item.properties.favorite,
                    syvelinMathUtility.ColorToHex (item.properties.color),
                    syvelinMathUtility.ColorToHex (item.properties.nameColor),
                    nPNG);
                
                // Reset so that the old record gets null, not the new record's bytes, when the old
                // texture is the default.
                nPNG = null;
                if (oldProperties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin) {
                    nPNG = oldProperties.texture.EncodeToPNG ();
                }


                Login loginOld = new Login (
                    oldProperties.name,
                    oldProperties.host,
                    oldProperties.user,
                    oldProperties.password,
                    oldProperties.favorite,
                    syvelinMathUtility.ColorToHex (oldProperties.color),
                    syvelinMathUtility.ColorToHex (oldProperties.nameColor),
                    nPNG
                    );

                
                _onChangeLoginCallback (this, login, loginOld);
            }
        };

        _base.onFavoriteCallback += delegate (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) {
            if (_onFavoriteCallback != null) {
                
                byte[] nPNG = null;
                if (item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin) {
                    nPNG = item.properties.texture.EncodeToPNG ();
                }

                Login login = new Login (
                    item.properties.name,
                    item.properties.host,
                    item.properties.user,
                    item.properties.password,
                    item.properties.favorite,
                    syvelinMathUtility.ColorToHex (item.properties.color),
                    syvelinMathUtility.ColorToHex (item.properties.nameColor),
                    nPNG
                    );
                
                _onFavoriteCallback (this, login);
            }
        };

        _base.onStartLoginCallback += delegate (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) {
            if (_onConnectLoginCallback != null) {
                
                byte[] nPNG = null;
                if (item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin) {
                    nPNG = item.properties.texture.EncodeToPNG ();
                }
                
                Login login = new Login (
                    item.properties.name,
                    item.properties.host,
                    item.properties.user,
                    item.properties.password,
                    item.properties.favorite,
                    syvelinMathUtility.ColorToHex (item.properties.color),
                    syvelinMathUtility.ColorToHex (item.properties.nameColor),
                    nPNG
                    );
                
                _onConnectLoginCallback (this, login);
            }
        };

        // Taken after the base has finished its own onAwake.
        _zHeight = _base.zHeight;
    }
    
    public void onDestroy ()
    {
        _base.onDestroy ();
        
    }
    #endregion
    #region Private Methods

    private void update_presentation ()
    {
        _base.Update ();
    }
    #endregion

}
