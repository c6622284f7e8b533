/*
 * Wraps a syvelinGui3dEveListProController, passing through its list, icon, title, label, option
 * and item, and adds slide animations for the whole list. onAwake hooks the base item's screen,
 * size, layer and transparency callbacks. It also relays the base's option click to
 * onOptionClickedCallback with this controller as sender. update_presentation stretches every
 * child to the row width, reorders them and sizes the list to the row height minus the bar height.
 * _isHide starts true and changes only when an animation clip ends. Show slides the list in from
 * the left; Hide and Animate(false) slide it to the right edge of the camera view.
 */
using UnityEngine;

/// <summary>
/// Argument-less event type used for the end-of-show, end-of-hide and start-of-show notifications.
/// </summary>
public delegate void syvelinGui3dEveRowListAnimationProEvent();

public class syvelinGui3dEveRowListProController : syvelinIGui3dEveRowListProController, syvelinIGui3dBaseController
    {
        public syvelinGui3dEveRowListProController()
        {
	        
        }

        /// <summary>
        /// Raised when a show animation ends, after _isHide has become false.
        /// </summary>
        private syvelinGui3dEveRowListAnimationProEvent _onEndAnimation = null;
        /// <summary>
        /// Raised when a hide slide ends, after _isHide has become true.
        /// </summary>
        private syvelinGui3dEveRowListAnimationProEvent _onEndHide = null;
        /// <summary>
        /// Raised on the first frame of a show animation, before the first position is applied.
        /// </summary>
        private syvelinGui3dEveRowListAnimationProEvent _onStartShow = null;

        /// <summary>
        /// Raised with this controller as sender whenever the base reports an option click.
        /// </summary>
        private syvelinGui3dEveRowListProEvent _onOptionClickedCallback = null;
        
        /// <summary>
        /// Never assigned in this class, so zHeight equals the base's zHeight.
        /// </summary>
        private float _zHeight = 0f;
        
        private syvelinGui3dEveListProController _base = new syvelinGui3dEveListProController();
        /// <summary>
        /// Starts true, so the first Show runs and Hide does nothing until a show has finished.
        /// </summary>
        private bool _isHide = true;
        
        public syvelinIGui3dListProController list
        {
            get
            {
                return _base.list;
            }
            set
            {
                _base.list = value;
            }
        }
        
		public syvelinGui3dMesh icon
		{
			get
			{
				return _base.icon;
			}
			set
			{
				_base.icon = value;
			}
		}
        
        public syvelinGui3dEveBarProEvent onBackCallback
        {
            get
            {
                return _base.onBackCallback;
            }
            set
            {
                _base.onBackCallback = value;
            }
        }

        public float barHeight
        {
            get
            {
                return _base.barHeight;
            }
        }
 

        public syvelinGui3dEveRowListAnimationProEvent onEndAnimation
        {
            get
            {
                return _onEndAnimation;
            }
            set
            {
                _onEndAnimation = value;
            }
        }
        
        public syvelinGui3dEveRowListAnimationProEvent onEndHide
        {
            get
            {
                return _onEndHide;
            }
            set
            {
                _onEndHide = value;
            }
        }
        
        public syvelinGui3dEveRowListAnimationProEvent onStartShow
        {
            get
            {
                return _onStartShow;
            }
            set
            {
                _onStartShow = value;
            }
        }                
        
        public syvelinGui3dEveRowListProEvent onOptionClickedCallback
        {
            get
            {
                return _onOptionClickedCallback;
            }
            set
            {
                _onOptionClickedCallback = value;
            }
        }
        
        public IconModel optionIcon
        {
            get
            {
                return _base.iconOption;
            }
        }

        public bool isHide
        {
            get
            {
                return _isHide;
            }
        }

        public bool showOption
        {
            get
            {
                return _base.showOption;
            }
            set
            {
                _base.showOption = value;
            }
        }
        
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

        /// <summary>
        /// Writing the title redraws it at once, whereas the label setter below leaves the redraw
        /// to a later update.
        /// </summary>
        public string titleList        
        {
            get
            {
                return _base.title.text;
            }
            set
            {
                _base.title.text = value;
                _base.title.Update();
            }
        }
        
        public string label
        {
            get
            {
                return _base.text.text;
            }
            set
            {
                _base.text.text = value;
            }
        }

        /// <summary>
        /// The base is updated before the layout pass, so the layout reads the base's fresh sizes.
        /// </summary>
        public void Update()
        {
            _base.Update();
            
            update_presentation();
        }

        public void onAwake(MonoBehaviour behaviour)
        {
            _base.onAwake(behaviour);
            
			_base.item.onScreenChangedCallback += onScreenChanged;                                                
            _base.item.onLayerChangedCallback += onLayerChanged;
            _base.item.onSizeChangedCallback += onSizeChanged;
            _base.item.onTransparencyCallback += onTransparencyChanged;
            // Names the row's object so it can be told apart in the scene hierarchy.
            _base.item.name = "rowList";

            // Adapts the base's sender type to this controller, so subscribers receive the row
            // controller rather than the inner one.
            _base.onOptionClickCallback += delegate(syvelinIGui3dEveListProController sender) 
            { 
                if (_onOptionClickedCallback != null)
                {
                    _onOptionClickedCallback(this);
                }
            };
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
            _base.item.layer = oObj.layer;
		}
		
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}
        
        private void onTransparencyChanged(float transparency)
        {
            _base.item.transparency = transparency;
        }
        
        private void update_presentation()
        {
            // Each child keeps its own height and depth; only its width is set to the row width.
            foreach (syvelinIGui3dBaseController Itr in list.children)
            {
                Itr.item.size = new Vector3(_base.item.size.x, Itr.item.size.y, Itr.item.size.z);
            }
            
            // Reorder runs after the widths change and before the list is resized.
            list.Reorder();
            
            // The bar height is taken off the row height. For example, a row of 8 by 12 with a bar
            // height of 2 gives a list of 8 by 10; the two-argument Vector3 sets z to 0.
            list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _base.barHeight);
            list.Update();
        }
        
        /// <summary>
        /// A new clip component is added to the row's object on each call. _isHide flips only when
        /// the clip ends, so a second call during the slide sees the list as still hidden and
        /// starts another clip.
        /// </summary>
        private void Show()
        {
            if (_isHide)
            {
                // Animation.
                syvelinAnimationClipEmpty animator = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();                    
                syvelinIAnimationClip clip = animator.syvelinAnimationClip;
                clip.duration = 0.25f;
                clip.easeType = syvelinAnimatorEase.EType.OutLinear;                     
                clip.start = _base.item.transform.localPosition;
        
                // The target x is the camera view's left edge plus one standard row height, y is
                // fixed at 1, and z is kept from the current position.
                Vector3 vGotoSite = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0f), 1, _base.item.transform.localPosition.z);
                clip.end = vGotoSite;
                
                clip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    if (_onStartShow != null)
                    {
                        _onStartShow();
                    }
                    // The start callback already moves the item, so the first eased position is
                    // applied on the clip's first frame.
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                };
                clip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                };
                clip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    // The state flips before onEndAnimation, so handlers already see the list as
                    // shown.
                    _isHide = false;
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                    if (onEndAnimation != null)
                    {
                        _onEndAnimation();
                    }
                };
                clip.Start();
            }
        }
        
        /// <summary>
        /// Animate(true) is just Show. Animate(false) on a shown list slides it out and, once it is
        /// out, slides it back in, with onEndHide raised between the two. Animate(false) on a
        /// hidden list does nothing.
        /// </summary>
        public void Animate(bool show)
        {
            if (!show)
            {
                if (!_isHide)
                {
                    // Animation.
                    syvelinAnimationClipEmpty animator = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();                    
                    syvelinIAnimationClip clip = animator.syvelinAnimationClip;
                    clip.duration = 0.25f;
                    clip.easeType = syvelinAnimatorEase.EType.OutLinear;                     
                    clip.start = _base.item.transform.localPosition;
            
                    // The target is the right edge of the camera view, at y 1, keeping the current
                    // depth.
                    Vector3 vGotoSite = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1, _base.item.transform.localPosition.z);
                    clip.end = vGotoSite;
                       
                    clip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                    {
                        _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                    };
                    clip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                    {
                        _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                    };
                    clip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                    {
                        _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                        // Must be true before Show is called below; Show skips its work while the
                        // list counts as shown.
                        _isHide = true;
                        
                        if (onEndHide != null)
                        {
                            _onEndHide();
                        }
                        
                        Show();
                    };
                    clip.Start();
                }
            }
            else
            {
                Show();
            }
        }
        
        /// <summary>
        /// Same slide-out as Animate(false), but it stops off screen and raises only onEndHide.
        /// </summary>
        public void Hide()
        {          
            if (!_isHide)
            {
                // Animation.
                syvelinAnimationClipEmpty animator = item.gameObject.AddComponent<syvelinAnimationClipEmpty>();                    
                syvelinIAnimationClip clip = animator.syvelinAnimationClip;
                clip.duration = 0.25f;
                clip.easeType = syvelinAnimatorEase.EType.OutLinear;                     
                clip.start = _base.item.transform.localPosition;
        
                Vector3 vGotoSite = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 1, _base.item.transform.localPosition.z);
                clip.end = vGotoSite;
                   
                clip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                };
                clip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                };
                clip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta)
                {
                    _base.item.transform.localPosition = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta); 
                    // The list counts as hidden only after the clip finishes, so Hide during the
                    // slide sees it as shown and starts another clip.
                    _isHide = true;
                    if (_onEndHide != null)
                    {
                        _onEndHide();
                    }
                };
                clip.Start();
            }
        }
        
        /// <summary>
        /// Items go into the base list; their width is set on the next layout pass.
        /// </summary>
        public void AddItem(syvelinIGui3dBaseController item)
        {
            _base.AddItem(item);
        }
            
        /// <summary>
        /// Destroying removed items is the default; pass false to detach them without destroying.
        /// </summary>
        public void RemoveAllItems(bool destroy = true)
        {
            _base.RemoveAllItems(destroy);
        }
        
        /// <summary>
        /// Stored by the base, where optionIcon reads it back as iconOption.
        /// </summary>
        public void setOptionIcon(IconModel icon)
        {
            _base.SetIconOption(icon);
        }
    }
