/*
 * Builds a row that adds a child button to a base row and sends the button's clicks either to a
 * date-picker popup event or to a plain component callback, depending on timer mode. onAwake must
 * run before anything else. It creates the button and hooks the base item's screen, size, layer
 * and transparency callbacks. Screen and size changes re-run update_presentation, while layer and
 * transparency are copied onto the button. update_presentation lays the button out for the row's
 * visual style, then applies the hide and disable state to it. SetIcon paints the button from an
 * IconModel.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowDatePickerProController : syvelinIGui3dEveRowDatePickerProController, syvelinIGui3dBaseController
    {
        /// <summary>
        /// Created with the controller; item and text are read through it, and its own onAwake is
        /// called from this class's onAwake.
        /// </summary>
        private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
        /// <summary>
        /// Null until onAwake creates it, so IsHide, IsDisable and SetIcon, which all touch it,
        /// must not be used before onAwake.
        /// </summary>
        private syvelinIGui3dButtonProController _datePickerButton;
        /// <summary>
        /// Last icon passed to SetIcon; it is stored even when null.
        /// </summary>
        private IconModel _weekTimerCalendarIcon;
        
        private syvelinGui3dEveRowDatePickerProEvent _onDatePickerPopUpClick = null;
        private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
        
		/// <summary>
		/// Set once in onAwake to -0.001, the same depth offset the button is placed at in front of
		/// the row.
		/// </summary>
		private float _zHeight = 0f;
        private bool _isHide = false;
        private bool _isDisable = false;
        /// <summary>
        /// Chooses which callback a button click raises; changing it does not re-run the layout.
        /// </summary>
        private bool _isTimerMode = false;
        
        public syvelinGui3dEveRowDatePickerProController()
        {
        }
        
        public syvelinGui3dEveRowDatePickerProEvent onDatePickerPopUpClick
        {
            get
            {
                return _onDatePickerPopUpClick;
            }
            set
            {
                _onDatePickerPopUpClick = value;
            }
        }

        public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
        {
            get
            {
                return _onClickComponentCallback;
            }
            set
            {
                _onClickComponentCallback = value;
            }
        }

        public syvelinGui3dEveRowProController baseItemRow
        {
            get
            {
                return _baseItem;
            }
        }
        
        public syvelinIGui3dItem item
        {
            get
            {
                return _baseItem.item;
            }
        }

        public syvelinIGui3dMeshText text
        {
            get
            {
                return _baseItem.text;
            }
        }

        /// <summary>
        /// Returns only this row's own offset, not the base row's offset plus it.
        /// </summary>
        public float zHeight
        {
            get
            {
                return _zHeight;
            }
        }
        
        public void Update()
        {
            update_presentation();
        }

        
        public bool IsHide
        {
            get
            {
                return _isHide;
            }
            set
            {
                // Setting the current value again does nothing; a new value goes to the base row
                // first and then the button is refreshed.
                if (_isHide != value)
                {
                    _isHide = value;
                    _baseItem.IsHide = value;
                    
                	update_presentation();
                }
            }
        }
        
          public bool IsDisable
        {
            get
            {
                return _isDisable;
            }
            set
            {
                if (_isDisable != value)
                {
                    _isDisable = value;
                    _baseItem.IsDisable = value;
                    
                	update_presentation();
                }
            }
        }

        public bool isTimerMode
        {
            get
            {
                return _isTimerMode;
            }
            set
            {
                _isTimerMode = value;
            }
        }

        public void onAwake(MonoBehaviour behaviour)
        {
            _baseItem.onAwake(behaviour);
            
			// All four handlers stay subscribed for the row's lifetime; onDestroy only forwards to
			// the base row.
			_baseItem.item.onScreenChangedCallback += onScreenChanged;                                                
            _baseItem.item.onLayerChangedCallback += onLayerChanged;
            _baseItem.item.onSizeChangedCallback += onSizeChanged;
            _baseItem.item.onTransparencyCallback += onTransparencyChanged;

            _baseItem.text.anchor = TextAnchor.MiddleLeft;
            _baseItem.item.mesh.textureSize = new Vector2(1, 2);

            // pos is used only to derive _zHeight.
            Vector3 pos = new Vector3(0, 0, -0.001f);
                      
            _datePickerButton = syvelin.Unity.Gui.System.CreateButton();
            // Parenting to the row makes the localPosition set in update_presentation relative to
            // the row.
            _datePickerButton.item.gameObject.transform.parent = _baseItem.item.transform;            
            _datePickerButton.text.text = "";
            // Plain assignment replaces any earlier graphic-state handler with one that ignores
            // the state.
            _datePickerButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
            // In date mode the row passes itself to onDatePickerPopUpClick; in timer mode
            // onClickComponentCallback fires with no arguments. An unset callback makes the click
            // do nothing.
            _datePickerButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) 
            { 
                if (!_isTimerMode)
                {
                        if (_onDatePickerPopUpClick != null)
                        {
                            _onDatePickerPopUpClick(this);
                        }
                }                
                else
                {
                    if (_onClickComponentCallback != null)
                    {
                        _onClickComponentCallback();
                    }
                }
            };

            _zHeight = pos.z;
        }

        public void onDestroy()
        {
            _baseItem.onDestroy();
        }

        private void onScreenChanged(float w, float h)
        {
			update_presentation();
		}

        private void onLayerChanged(GameObject oObj, int previousLayer)
        {
            // Chained assignment gives both the button and the base item the layer of the object
            // that raised the event.
            _datePickerButton.item.layer = _baseItem.item.layer  = oObj.layer;
		}
		
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}
        
        private void onTransparencyChanged(float transparency)
        {
            _datePickerButton.item.transparency = _baseItem.item.transparency = transparency;
        }
        
        private void update_presentation()
        {
			// The row size is read once before the switch; the button positions below are computed
			// from it.
			Vector3 vSize = _baseItem.item.size;
			            			
			// Only these three styles change the layout; with any other style the button keeps its
			// last size and position, but the hide and disable state below still applies.
			switch (_baseItem.item.eVisualStyle)
			{
				case syvelinGui3dItem.EVisualStyle.RowStyle:         
					_datePickerButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);                                                                         
	            	// The x puts the button's width against the row's right edge, and the y
	            	// centres it vertically. For example, a 10 by 2 row with a 1 by 1 button gives
	            	// (9, -0.5, -0.001).
	            	_datePickerButton.item.gameObject.transform.localPosition = new Vector3(vSize.x - _datePickerButton.item.size.x  , -vSize.y/2 + _datePickerButton.item.size.y/2, -0.001f);
					_datePickerButton.item.mesh.scale = msUtility.CalculateScale(_datePickerButton.item.size, 0.75f);
					_datePickerButton.item.mesh.Update();
					// The text's left offset and the button width are passed with the row width to
					// TextOverFlowScale. The result becomes the base row's overflowScale before
					// the text is redrawn.
					List<float> mnWidth1 = new List<float>();
            		mnWidth1.Add(_baseItem.text.offset.x);                          
            		mnWidth1.Add(_datePickerButton.item.size.x);
					_baseItem.overflowScale = msUtility.TextOverFlowScale(mnWidth1, _baseItem.item.size.x);
        			_baseItem.text.Update();
					break;
				case syvelinGui3dItem.EVisualStyle.IconStyle:
					// The button takes the whole row size, so the centring formula below gives (0,
					// 0, -0.001) and the button covers the row exactly. No text overflow is
					// computed for this style.
					_datePickerButton.item.size = vSize;
	            	_datePickerButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _datePickerButton.item.size.x)/2 , -(_baseItem.item.size.y - _datePickerButton.item.size.y)/2, -0.001f);
					_datePickerButton.item.mesh.scale = Vector3.one ;
					_datePickerButton.item.mesh.Update();
					break;
				// Same layout and text overflow steps as RowStyle.
				case syvelinGui3dItem.EVisualStyle.SummaryStyle:
					_datePickerButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);                                                                         
	            	_datePickerButton.item.gameObject.transform.localPosition = new Vector3(vSize.x - _datePickerButton.item.size.x  , -vSize.y/2 + _datePickerButton.item.size.y/2, -0.001f);
					_datePickerButton.item.mesh.scale = msUtility.CalculateScale(_datePickerButton.item.size, 0.75f);
					_datePickerButton.item.mesh.Update();
					List<float> mnWidth2 = new List<float>();
            		mnWidth2.Add(_baseItem.text.offset.x);                          
            		mnWidth2.Add(_datePickerButton.item.size.x);
					_baseItem.overflowScale = msUtility.TextOverFlowScale(mnWidth2, _baseItem.item.size.x);
        			_baseItem.text.Update();
					break;
			}
            
            // IsHide is shown by setting the mesh's isTrasparent flag rather than by turning the
            // button off.
            if (_isHide)
            {
                _datePickerButton.item.mesh.isTrasparent = true;
            }
            else
            {
                _datePickerButton.item.mesh.isTrasparent = false;                
            }
            
            // Disabled means 0.5 transparency and no interaction. Every pass through here sets the
            // button's transparency to 0 or 0.5, replacing any value onTransparencyChanged copied
            // earlier.
            if (_isDisable)
            {
                _datePickerButton.item.transparency = 0.5f;
                _datePickerButton.item.isInteractive = false;
            }
            else
            {
                _datePickerButton.item.transparency = 0f;
                _datePickerButton.item.isInteractive = true;                    
            }
        }

        /// <summary>
        /// A null icon is stored but leaves the button's current texture, size, offset and colour
        /// as they were.
        /// </summary>
        public void SetIcon(IconModel icon)
        {
            _weekTimerCalendarIcon = icon;
            
            if (icon != null)
            {
                _datePickerButton.item.mesh.texture = _weekTimerCalendarIcon.Icon;
                _datePickerButton.item.mesh.textureSize = _weekTimerCalendarIcon.IconTextureSize;
                _datePickerButton.item.mesh.textureOffset = _weekTimerCalendarIcon.IconTextureOffset;
                _datePickerButton.item.mesh.color = _weekTimerCalendarIcon.IconTextureColor;
                _datePickerButton.item.mesh.Update();
            }
        }
    }
