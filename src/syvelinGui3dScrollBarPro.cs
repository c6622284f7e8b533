/*
 * MonoBehaviour shell that turns off GUI layout and hands itself to a scroll bar controller on
 * Awake, forwards OnDestroy, and exposes that controller as syvelinController.
 */
using UnityEngine;

//--------------------------------------------------------------
public class syvelinGui3dScrollBarPro : MonoBehaviour 
{
		#region Fields (1) 

		private syvelinGui3dScrollBarProController _controller = new syvelinGui3dScrollBarProController();

		#endregion Fields 

		#region Properties (1) 

		public syvelinIGui3dScrollBarProController syvelinController
		{
			get { return _controller; }
		}

		#endregion Properties 

		#region Methods (3) 

        private void Awake()
        {
			useGUILayout = false;
			_controller.onAwake(this);
		}

        private void OnDestroy()
        {
			_controller.onDestroy();
		}

		#endregion Methods 
}
