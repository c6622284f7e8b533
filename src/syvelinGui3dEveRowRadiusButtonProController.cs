/*
 * Builds a row with two children on a base row: a toggle button that holds a selected flag, and a
 * text input. onAwake must run first. It creates both children and hooks the base item's screen,
 * size, layer and transparency callbacks. Clicking the toggle flips the flag, optionally updates
 * whether the input can be edited, and reports the new value through onSelectionChange. Pressing
 * Done with changed text reports it through onTextChange. update_presentation lays out whichever
 * children are active from the row's right edge. The radiusValue setter swaps the toggle texture
 * and input state without raising onSelectionChange.
 */
using UnityEngine;

public class syvelinGui3dEveRowRadiusButtonProController : syvelinIGui3dEveRowRadiusButtonProController, syvelinIGui3dBaseController
    {
        public syvelinGui3dEveRowRadiusButtonProController()
        {
	        
        }
        
        private syvelinGui3dEveRowProController _base = new syvelinGui3dEveRowProController();
        private syvelinIGui3dButtonProController _radius;
        private syvelinIGui3dTextProController _input;
        
        private float _zHeight = 0f;
        private syvelinGui3dEveRowRadiusButtonProSelectionEvent _onSelectionChange = null;
        private syvelinGui3dEveRowRadiusButtonProTextEvent _onTextChange = null;
        /// <summary>
        /// Last text reported through onTextChange. Because it starts empty, pressing Done on an
        /// empty field reports nothing.
        /// </summary>
        private string _currentText = "";
        private bool _radiusValue = false;
        /// <summary>
        /// Starts at -1 and is only stored here, for callers to tell rows apart.
        /// </summary>
        private int _id = -1;
        /// <summary>
        /// While true, the input can be edited only when the toggle is selected; while false, it
        /// can always be edited.
        /// </summary>
        private bool _enableTextChangeOnRadioSelected = true;
        
        public syvelinIGui3dItem item
        {
            get
            {
                return _base.item;
            }
        }

        public syvelinIGui3dMeshText text
        {
            get
            {
                return _base.text;
            }
        }

        public float zHeight
        {
            get
            {
                return _base.zHeight + _zHeight;
            }
        }

        public void Update()
        {
            _base.Update();
            
            update_presentation();
        }
        
        public syvelinGui3dEveRowProController baseItemRow
        {
            get
            {
                return _base;
            }
        }
        
        /// <summary>
        /// These setters only switch the child on or off; the layout follows on the next Update or
        /// size or screen change.
        /// </summary>
        public bool inputEnabled
        {
            get
            {
                return _input.item.isActive;
            }
            set
            {
                _input.item.isActive = value;
            }
        }
        
        public bool radiusEnabled
        {
            get
            {
                return _radius.item.isActive;
            }
            set
            {
                _radius.item.isActive = value;
            }
        }

        public syvelinGui3dEveRowRadiusButtonProSelectionEvent onSelectionChange
        {
            get
            {
                return _onSelectionChange;
            }
            set
            {
                _onSelectionChange = value;
            }
        }        
        
        public syvelinGui3dEveRowRadiusButtonProTextEvent onTextChange
        {
            get
            {
                return _onTextChange;
            }
            set
            {
                _onTextChange = value;
            }
        }
        
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        
        public bool radiusValue
        {
            get
            {
               return _radiusValue;
            }
            set
            {
                _radiusValue = value;
                updateRadiusValue();
            }
        }
        
        /// <summary>
        /// Reading gives an empty string while the input is inactive, but writing always sets and
        /// redraws the input's text.
        /// </summary>
        public string textValue
        {
            get
            {
                if (_input.item.isActive)
                {
                    return _input.text.text;
                }
                return "";
            }
            set
            {
                _input.text.text = value;
                _input.text.Update();
            }
        }
        
        /// <summary>
        /// Applied at once, so turning the rule off makes the input editable straight away.
        /// </summary>
        public bool enableTextChangeOnRadioSelected
        {
            get
            {
                return _enableTextChangeOnRadioSelected;
            }
            set
            {
                _enableTextChangeOnRadioSelected = value;
                updateInputState();
            }
        }
        
        public void onAwake(MonoBehaviour behaviour)
        {
            _base.onAwake(behaviour);
            
            item.onScreenChangedCallback += onScreenChanged;                                                
            item.onLayerChangedCallback += onLayerChanged;
            item.onSizeChangedCallback += onSizeChanged;
            item.onTransparencyCallback += onTransparencyChanged;
            
            text.anchor = TextAnchor.MiddleLeft;
            text.Update();

            Vector3 pos = Vector3.zero;
            // The row's own depth is set 0.001 in front of the base row's depth as read at awake.
            pos.z = _base.zHeight + -0.001f;

            _radius = syvelin.Unity.Gui.System.CreateButton();
            _radius.item.transform.parent = _base.item.transform;
            _radius.item.name = "_radius";
            // The handler is added with += and ignores every state.
            _radius.onGfxStateCallback += onGfxState;
            _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusTexture;
            _radius.item.mesh.color = Color.white;
            _radius.text.text = "";
            _radius.text.Update();
            // The flag is flipped here and passed to onSelectionChange as the new value.
            _radius.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
            {
                _radiusValue = !_radiusValue;
                
                // The input's editability and colour follow the new value only while the rule is
                // on.
                if (_enableTextChangeOnRadioSelected)
                {
                    updateInputState();
                }

                if (_onSelectionChange != null)
                {
                    _onSelectionChange(this, _radiusValue);
                }
            };
            
            _input = syvelin.Unity.Gui.System.CreateText();
            _input.item.transform.parent = _base.item.transform;
            _input.item.name = "_name";
            // With the rule on by default, the input starts as not editable, matching an
            // unselected toggle.
            _input.editable = !_enableTextChangeOnRadioSelected;
            _input.onKeyboardCallback += delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
            {
                // Only Done with text that differs from the last reported value raises the event.
                // _currentText is updated only when a handler exists, so text entered without a
                // handler is reported later once one is set.
                if ((eAction == syvelinKeyboardManagerController.EKeybordAction.Done) && (!_currentText.Equals(textController.text.text)))
                {
                    if (_onTextChange != null)
                    {
					    _onTextChange(this, textController.text.text);
	                    _currentText = textController.text.text;
                    }
                }
            };
            
            _zHeight = pos.z;
        }

        public void onDestroy()
        {
            _base.onDestroy();
        }
 
        private void onScreenChanged(float w, float h)
        {
		    update_presentation();
        }

        private void onLayerChanged(GameObject oObj, int previousLayer)
        {
            _radius.item.layer = _input.item.layer = _base.item.layer = oObj.layer;
        }
		
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}
        
        private void onTransparencyChanged(float transparency)
        {
            _radius.item.transparency = _input.item.transparency = _base.item.transparency = transparency;
        }
                
        private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        }
        
        private void update_presentation()
        {
            if (_radius.item.isActive && _input.item.isActive)
            {
                // Scales the toggle to the row height compared with a standard row; for example, a
                // row twice the standard height doubles the toggle's size.
                float fFactor = _base.item.size.y / msUtility.CalculateHeightRow(0);
            
                _radius.item.size = msUtility.CalculateComponentSize(_base.item.size.x, 1) * fFactor;                                                                         
	            // Right-aligned and vertically centred, 0.005 in front of the row.
	            _radius.item.transform.localPosition = new Vector3(_base.item.size.x - _radius.item.size.x, -(_base.item.size.y - _radius.item.size.y)/2, -0.005f);
	            _radius.item.mesh.scale = msUtility.CalculateScale(_radius.item.size, 0.4f);
	            _radius.item.mesh.Update();
	            
	            // The input gets half the row width minus the toggle width and sits directly to
	            // the toggle's left. For example, a 10-wide row with a 1 by 1 toggle gives a
	            // 4-wide input at x 5.
	            _input.item.size = new Vector3(_base.item.size.x/2 - _radius.item.size.x, _radius.item.size.y);
	            _input.item.transform.localPosition = new Vector3(_base.item.size.x - _input.item.size.x - _radius.item.size.x, -(_base.item.size.y - _input.item.size.y)/2, -0.005f);
	            _input.text.fontSize = (int) msUtility.CalculateFontSize(_input.item.size, msUtility.EFontSize.large);
	            _input.text.Update();
            }
            else if (_radius.item.isActive && !_input.item.isActive)
            {
                float fFactor = _base.item.size.y / msUtility.CalculateHeightRow(0);
            
                _radius.item.size = msUtility.CalculateComponentSize(_base.item.size.x, 1) * fFactor;
                _radius.item.transform.localPosition = new Vector3(_base.item.size.x - _radius.item.size.x, -(_base.item.size.y - _radius.item.size.y)/2, -0.005f);
	            _radius.item.mesh.scale = msUtility.CalculateScale(_radius.item.size, 0.4f);
	            _radius.item.mesh.Update();
            }
            else if (!_radius.item.isActive && _input.item.isActive)
            {
	            // Without the toggle, the input takes half the row width, flush right. Its height
	            // still comes from the toggle's last size. When neither child is active, nothing
	            // is laid out.
	            _input.item.size = new Vector3(_base.item.size.x/2, _radius.item.size.y);
	            _input.item.transform.localPosition = new Vector3(_base.item.size.x - _input.item.size.x, -(_base.item.size.y - _input.item.size.y)/2, -0.005f);
	            _input.text.fontSize = (int) msUtility.CalculateFontSize(_input.item.size, msUtility.EFontSize.large);
	            _input.text.Update();
            }
        }
        
        /// <summary>
        /// Reached only through the radiusValue setter; swaps between the selected and normal skin
        /// textures, then updates the input state.
        /// </summary>
        private void updateRadiusValue()
        {
            if (_radiusValue)
            {
                _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusSelectedTexture;
            }
            else
            {
                _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusTexture;
            }
            _radius.item.mesh.Update();
            updateInputState();
        }
        
        /// <summary>
        /// With the rule on, editability follows the toggle, with the skin background colour when
        /// editable and black otherwise. With the rule off, the input is made editable and its
        /// colour is left unchanged.
        /// </summary>
        private void updateInputState()
        {
            if (_enableTextChangeOnRadioSelected)
            {        
                _input.editable = _radiusValue;
                if (_input.editable)
                {
                    _input.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
                }
                else
                {
                    _input.item.mesh.color = Color.black;
                }
            }
            else
            {
                _input.editable = true;
            }
        }
    }
