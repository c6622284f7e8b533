using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin.Unity;

public interface syvelinIGui3dButtonMatrixProController
{
    /// <summary>
    /// Button array
    /// </summary>
    List<syvelinIGui3dButtonProController> buttons { get; }
    /// <summary>
    /// Button item
    /// </summary>
    syvelinIGui3dItem item { get; }
    /// <summary>
    /// Button text item
    /// </summary>
    syvelinIGui3dMeshText text { get; }
    /// <summary>
    /// High Z
    /// </summary>
    float zHeight { get; }
    /// <summary>
    /// Number of button
    /// </summary>
    int count { get; }
    /// <summary>
    /// Number of button in x axis
    /// </summary>
    byte xCount { get; }
    /// <summary>
    /// Number of button in y axis
    /// </summary>
    byte yCount { get; }
    /// <summary>
    /// Max number in x and y
    /// </summary>
    byte maxCount { get; }

    /// <summary>
    /// Update
    /// </summary>
    void Update();
    /// <summary>
    /// This function resize button matrix
    /// </summary>
    /// <param name="maxSize"></param>
    void BestFit( Vector3 maxSize );
    /// <summary>
    /// This function create matrix of button.
    /// </summary>
    /// <param name="xCount">number of button in x axis</param>
    /// <param name="yCount">number of button in y axis</param>
    void CreateMatrix( byte xCount, byte yCount );
    /// <summary>
    /// This function is used to get button
    /// </summary>
    /// <returns>this function returns the button.</returns>
    syvelinIGui3dButtonProController GetButton( int id );
    /// <summary>
    /// This function is used to get button id
    /// </summary>
    /// <returns>this function returns the button id.</returns>
    int GetButtonID( syvelinIGui3dButtonProController btn );
    /// <summary>
    /// This function is called on awake to initialize the button.
    /// </summary>
    /// <param name="behaviour">script object</param>
    void onAwake( MonoBehaviour behaviour );
    /// <summary>
    /// This function is called on destroy to release button.
    /// </summary>
    void onDestroy();
}

/// <summary>
/// syvelinGui3dButtonMatrix
/// </summary>
public class syvelinGui3dButtonMatrixProController : syvelinIGui3dButtonMatrixProController, syvelinIGui3dBaseController
{
    #region member
    /// <summary>
    /// MonoBehaviour object.
    /// </summary>
    private MonoBehaviour _behaviour = null;
    /// <summary>
    /// Button item.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    /// <summary>
    /// Button text item.
    /// </summary>
    private syvelinGui3dMeshText _textItem = null;
    /// <summary>
    /// Position Z on local space.
    /// </summary>
    private float _this_zHeight;
    /// <summary>
    /// Height Z on local space.
    /// </summary>
    private float _button_zHeight;
    /// <summary>
    /// Final high Z on local space.
    /// </summary>
    private float _zHeight;
    #endregion

    /// <summary>
    /// Button array
    /// </summary>
    private List<syvelinIGui3dButtonProController> _buttons = new List<syvelinIGui3dButtonProController>();

    private byte[] _matrix = new byte[2];

    /// <summary>
    /// Button array
    /// </summary>
    public List<syvelinIGui3dButtonProController> buttons
    {
        get
        {
            return _buttons;
        }
    }

    /// <summary>
    /// Button item
    /// </summary>
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    /// <summary>
    /// Button text item
    /// </summary>
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    /// <summary>
    /// High Z
    /// </summary>
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    /// <summary>
    /// Number of button
    /// </summary>
    public int count
    {
        get
        {
            return _buttons.Count;
        }
    }

    /// <summary>
    /// Number of button in x axis
    /// </summary>
    public byte xCount
    {
        get
        {
            return _matrix[0];
        }
    }

    public byte yCount
    {
        get
        {
            return _matrix[1];
        }
    }

    public byte maxCount
    {
        get { return (byte)Mathf.Max( _matrix[0], _matrix[1] ); }
    }

    /// <summary>
    /// Update
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    public void BestFit( Vector3 maxSize )
    {
        best_fit( maxSize );
    }

    /// <summary>
    /// This function create matrix of button.
    /// </summary>
    /// <param name="xCount">number of button in x axis</param>
    /// <param name="yCount">number of button in y axis</param>
    public void CreateMatrix( byte xCount, byte yCount )
    {
        create_matrix( xCount, yCount );
    }

    /// <summary>
    /// This function is used to get button
    /// </summary>
    /// <returns>this function returns the button.</returns>
    public syvelinIGui3dButtonProController GetButton( int id )
    {
        if ( id < 0 )
        {
            return null;
        }
        if ( id >= _buttons.Count )
        {
            return null;
        }
        return _buttons[id];
    }

    /// <summary>
    /// This function is used to get button id
    /// </summary>
    /// <returns>this function returns the button id.</returns>
    public int GetButtonID( syvelinIGui3dButtonProController btn )
    {
        return _buttons.IndexOf( btn );
    }

    /// <summary>
    /// This function is called on awake to initialize the button.
    /// </summary>
    /// <param name="behaviour">script object</param>
    public void onAwake( MonoBehaviour behaviour )
    {
        _behaviour = behaviour;
        GameObject g = _behaviour.gameObject;
        BoxCollider collider = g.GetComponent<BoxCollider>();

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init( g, collider, this );
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback( onScreenChanged );
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback( onLayerChanged );
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback( onSizeChanged );
        _baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback( onTransparencyChanged );

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 pos = new Vector3( 0.0f, 0.0f, -0.001f );

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = g.transform;
        _textItem.gameObject.transform.localPosition = pos;

        pos.z += -0.001f;

        _this_zHeight = pos.z;
        _zHeight = _this_zHeight + _button_zHeight;
    }

    /// <summary>
    /// This function is called on destroy to release button.
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged( float w, float h )
    {
        update_presentation();
    }

    private void onLayerChanged( GameObject oObj, int previousLayer )
    {
        _textItem.gameObject.layer = oObj.layer;
        for ( int a = 0; a < _buttons.Count; a++ )
        {
            syvelinIGui3dButtonProController btn = _buttons[a];
            btn.item.layer = oObj.layer;
        }
    }

    private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation();
    }

    private void onTransparencyChanged( float transparency )
    {
        _textItem.transparency = transparency;
        for ( int a = 0; a < _buttons.Count; a++ )
        {
            syvelinIGui3dButtonProController btn = _buttons[a];
            btn.item.transparency = transparency;
        }
    }

    private void create_matrix( byte xCount, byte yCount )
    {
        if ( _matrix[0] == xCount && _matrix[1] == yCount )
        {
            return;
        }

        _matrix[0] = xCount;
        _matrix[1] = yCount;
        int count = _matrix[0] * _matrix[1];
        if ( count == 0 )
        {
            for ( int a = 0; a < _buttons.Count; a++ )
            {
                syvelinIGui3dButtonProController btn = _buttons[a];
                GameObject.Destroy( btn.item.gameObject );
                _button_zHeight = 0.0f;
            }
            _buttons.Clear();
        }
        else
        {
            Vector3 pos = new Vector3( 0.0f, 0.0f, -0.001f );

            if ( count > _buttons.Count )
            {
                // add button
                for ( int a = _buttons.Count; a < count; a++ )
                {
                    syvelinIGui3dButtonProController btn = syvelin.Unity.Gui.System.CreateButton();
                    btn.item.name = a.ToString();
                    btn.item.transform.parent = _baseItem.transform;
                    btn.item.transform.localPosition = pos;
                    btn.item.layer = _baseItem.layer;
                    btn.item.transparency = _baseItem.transparency;
                    _button_zHeight = btn.item.zHeight;
                    _buttons.Add( btn );
                }
            }
            else
            {
                // remove button
                for ( int a = count; a < _buttons.Count; a++ )
                {
                    syvelinIGui3dButtonProController btn = _buttons[a];
                    GameObject.Destroy( btn.item.gameObject );
                }
                _buttons.RemoveRange( count, ( _buttons.Count - count ) );
            }
        }

        _zHeight = _this_zHeight + _button_zHeight;
    }

    private void best_fit( Vector3 maxSize )
    {
        float maxX = _matrix[0];
        float maxY = _matrix[1];
        float max = Mathf.Max( _matrix[0], _matrix[1] );

        _baseItem.size = new Vector3( ( maxX / max ) * maxSize.x, ( maxY / max ) * maxSize.y, ( 0.0f ) * maxSize.z );

        update_presentation();
    }

    private void update_presentation()
    {
        Vector3 buttonsContainerSize = _baseItem.size;

        _textItem.containerSize = buttonsContainerSize;
        _textItem.Update();

        if ( _buttons.Count > 0 )
        {
            Vector3 buttonLocalScale = Vector3.one;
            Vector3 lastPosition = Vector3.zero;
            lastPosition.z = _this_zHeight;

            buttonsContainerSize.x = buttonsContainerSize.x / _matrix[0];
            buttonsContainerSize.y = buttonsContainerSize.y / _matrix[1];

            float coef = buttonsContainerSize.x / buttonsContainerSize.y;
            if ( coef >= 1.0f )
            {
                buttonLocalScale.x /= coef;
            }
            else
            {
                buttonLocalScale.y *= coef;
            }

            lastPosition.y = buttonsContainerSize.y;
            for ( int a = 0; a < _buttons.Count; a++ )
            {
                if ( a % _matrix[0] == 0 )
                {
                    lastPosition.y -= buttonsContainerSize.y;
                    lastPosition.x = 0.0f;
                }
                else
                {
                    lastPosition.x += buttonsContainerSize.x;
                }
                _buttons[a].item.mesh.scale = buttonLocalScale;
                _buttons[a].item.size = buttonsContainerSize;
                _buttons[a].item.transform.localPosition = lastPosition;
            }
        }
    }
}

public class syvelinGui3dButtonMatrixPro : MonoBehaviour {

    syvelinGui3dButtonMatrixProController   _controller = new syvelinGui3dButtonMatrixProController();
	
		//-----------------------------------------------------------------------------
    /// Manager    
	void Awake ()
	{
        useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy () 
	{
        _controller.onDestroy();
    }

    #region Interfaces
    public syvelinIGui3dButtonMatrixProController   syvelinController
    {
        get { 
            return _controller; 
        }
    }
    #endregion   
}
