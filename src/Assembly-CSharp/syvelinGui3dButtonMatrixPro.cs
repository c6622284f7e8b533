using UnityEngine;
using syvelin.Unity.Gui;

public interface syvelinIGui3dButtonMatrixProController : syvelinIGui3dBaseController, syvelinIUpdatable
{
    syvelinIGui3dButtonMatrixPro                        controller { get; }
    Vector2                                         gridSize { get; set; }          
    EGui3dButtonMatrixKey                           eKeys   { get; set; }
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
