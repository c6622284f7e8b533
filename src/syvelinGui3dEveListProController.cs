/*
 * Builds a panel from a header bar and a vertical scrolling list, both placed inside a base button
 * item. The bar holds a back arrow, an icon, a separator line and an option button that starts
 * hidden. onAwake must run first: it creates every child widget, hooks the base item's screen,
 * layer, size and transparency events, and records the depth offset it built up. After that,
 * Update and the size and screen events call update_presentation, which gives the bar one row of
 * height and the list the rest. Clicks on the bar and on the option button go to the back and
 * option callbacks, with this controller as the sender.
 */
using UnityEngine;

public class syvelinGui3dEveListProController : syvelinIGui3dEveListProController, syvelinIGui3dBaseController
{
	//Internal stuffs

	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

	private syvelinIGui3dListProController _list;

	private syvelinIGui3dButtonProController _bar;
	private syvelinIGui3dButtonProController _barOptionButton;//option button
	private syvelinGui3dMesh _back;
	private syvelinGui3dMesh _icon;
	private syvelinGui3dMeshChart _lines;

	private IconModel _iconOption;

	/// <summary>
	/// Depth offset built up in onAwake as each child layer is stacked 0.001 nearer; zHeight adds
	/// it to the base item's own depth.
	/// </summary>
	private float _zHeight;


	/// <summary>
	/// Endpoints and colours of the separator line under the bar, refilled on every layout pass
	/// rather than reallocated.
	/// </summary>
	private Vector3[] _linesPoints = new Vector3[2];
	private Color[] _linesColors = new Color[2];

	#region public declaration
	public syvelinIGui3dListProController list
	{
		set
		{
			_list=value;
		}
		get
		{
			return _list;
		}
	}

	public syvelinGui3dMesh icon
	{
		set
		{
			_icon=value;
		}
		get
		{
			return _icon;
		}
	}

	/// <summary>
	/// The title text belongs to the bar button, not the base item; label writes the base item's
	/// text instead, which onAwake clears.
	/// </summary>
	public syvelinIGui3dMeshText title
	{
		get
		{
			return _bar.text;
		}
	}

	/// <summary>
	/// Valid only after onAwake has created the bar; update_presentation sets this height to
	/// CalculateHeightRow(0).
	/// </summary>
	public float barHeight
	{
		get
		{
			return _bar.item.size.y;
		}
	}
	
	public IconModel iconOption
	{
		get
		{
			return _iconOption;
		}
	}

	#endregion

	#region syvelinIGui3dBaseController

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
	#endregion

	#region syvelinIGui3dControllableObject

	#endregion

	public string label
	{
		set
		{
			_base.text.text = value;
		}
		get
		{
			return _base.text.text;
		}
	}
	
	private syvelinGui3dEveBarProEvent _onBackCallback;
	public syvelinGui3dEveBarProEvent onBackCallback
	{
		get
		{
			return _onBackCallback;
		}
		set
		{
			_onBackCallback=value;
		}
	}
	

	private syvelinGui3dEveBarProEvent _onOptionClickCallback;
	public syvelinGui3dEveBarProEvent onOptionClickCallback
	{
		set
		{
			_onOptionClickCallback=value;
		}
		get
		{
			return _onOptionClickCallback;
		}
	}
	
	/// <summary>
	/// Turns the option button on or off; onAwake leaves it inactive, so it appears only once this
	/// is set true, and it needs onAwake to have run.
	/// </summary>
	public bool showOption
	{
		set
		{
			_barOptionButton.item.isActive=value;
		}
		get
		{
			return _barOptionButton.item.isActive;
		}
	}

	#region lifeCycle
	/// <summary>
	/// Recomputes the full layout every frame after the base updates, as well as on size and screen
	/// change events.
	/// </summary>
	public void Update()
	{
		_base.Update();

		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);

		_base.item.name="eveRowList";

		_base.onGfxStateCallback+=onGfxState;

		_base.item.onScreenChangedCallback+=onScreenChanged;
		_base.item.onLayerChangedCallback+=onLayerChanged;
		_base.item.onSizeChangedCallback+=onSizeChanged;
		_base.item.onTransparencyCallback+=onTransparencyChanged;		
		
		_base.text.anchor=TextAnchor.MiddleLeft;
		_base.text.Update();
		_base.item.isInteractive=false;
		// Moves the base item to z 0.001 so its children, placed at negative z, sit in front of
		// it.
		_base.item.transform.localPosition=new Vector3(_base.item.transform.localPosition.x,_base.item.transform.localPosition.y,0.001f);

		_base.text.text=string.Empty;
		_base.onGfxStateCallback=delegate(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
		{
		};
		_base.item.mesh.texture=null;
		_base.item.mesh.color=syvelin.Unity.Gui.System.skin.eveListBackgroundColor;
		
		// Running depth cursor: the bar, list and back arrow blocks each lower z by 0.001 so that
		// later widgets sit nearer the camera.
		Vector3 v=Vector3.zero;
		v.z-=0.001f;

		//create widgets:
		{
			_bar=syvelin.Unity.Gui.System.CreateButton();
			_bar.item.transform.parent=_base.item.transform;
			_bar.item.name="bar";
			_bar.onGfxStateCallback+=onGfxState;
			
			
			_bar.text.anchor=TextAnchor.MiddleLeft;
			// The bar starts at a fixed z of -0.014, in front of the list at -0.001;
			// update_presentation later moves it to -0.050.
			_bar.item.transform.localPosition=new Vector3(v.x,v.y,-0.014f);
			// The bar font is 30 percent of a standard row height.
			_bar.text.fontSize=msUtility.CalculateHeightRow(0)*0.3f;

			_bar.item.mesh.texture=syvelin.Unity.Gui.System.skin.eveBarBackground;
			_bar.item.mesh.color=Color.white;
			
			_bar.text.overflow=false;
			
			_bar.text.Update();

			v.z-=0.001f;
		}


		{
			// The list fills the area below the bar; its own mesh is empty, so the base background
			// colour shows through.
			_list=syvelin.Unity.Gui.System.CreateList();
			_list.item.mesh.isEmpty=true;
			_list.horizontal=false;
			_list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			_list.scrollBar.item.isActive=true;
			_list.outline=false;
			
			_list.item.name="list";
			_list.item.transform.parent=_base.item.transform;
			_list.item.transform.localPosition=new Vector3(v.x,v.y,-0.001f);
			_list.item.mesh.Update();
			v.z-=0.001f;
			
		}
		
		
		{
			// The back arrow reuses the "arrow_right" atlas region turned 180 degrees; the atlas
			// Vector4 gives the size in x,y and the offset in z,w.
			GameObject o=new GameObject("arrowBack");
			o.transform.parent=_bar.item.transform;
			o.transform.localPosition=v;
			_back=new syvelinGui3dMesh();
			_back.Init(o);
			_back.gameObject.name="backArrow";
			_back.color=Color.white;
			_back.texture=syvelin.Unity.Gui.System.skin.icons.texture;
			Vector4 v4=syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
			_back.textureSize=new Vector2(v4.x,v4.y);
			_back.textureOffset=new Vector2(v4.z,v4.w);
			_back.RotateUV(180.0f);
			_back.Update();

			// A click anywhere on the bar, not only on the arrow, raises onBackCallback, and only
			// when it is set.
			_bar.onClickedCallback=delegate(syvelinIGui3dButtonProController sender) 
			{
				if(_onBackCallback!=null)
				{
					_onBackCallback(this);
				}
			};
			
			v.z-=0.001f;
		}
		
		
		{
			GameObject o=new GameObject("icon");
			o.transform.parent=_bar.item.transform;
			o.transform.localPosition=v;
			_icon=new syvelinGui3dMesh();
			_icon.Init(o);
			_icon.gameObject.name="icon";
			_icon.Update();
		}

		{
			_lines=new syvelinGui3dMeshChart();
			_lines.Init();
			_lines.gameObject.name="_lines";
			_lines.gameObject.transform.parent=_bar.item.transform;
			_lines.gameObject.transform.localPosition=v;
			// The chart is turned 90 degrees about z; its points are filled in by
			// update_presentation.
			_lines.gameObject.transform.Rotate(0,0,90);
			_lines.eType=EChartType.MixedLine;
			_lines.color=Color.grey;
			// Both line endpoints start at the origin in white until the first layout pass spreads
			// them across the bar.
			for(int i=0;i<_linesColors.Length;++i)
			{
				_linesColors[i]=Color.white;
				_linesPoints[i]=Vector3.zero;
			}
		}

		//option button
		{
			_barOptionButton=syvelin.Unity.Gui.System.CreateButton();
			_barOptionButton.item.name="_barOptionButton";
			_barOptionButton.item.transform.parent=_bar.item.transform;
			_barOptionButton.onClickedCallback+=delegate(syvelinIGui3dButtonProController sender)
			{
				if(_onOptionClickCallback!=null) _onOptionClickCallback(this);
			};
			
			// In the Selected state the selected icon is shown only if the IconModel has one; any
			// other state brings back the normal icon. With no model set, the mesh keeps its
			// current look.
			_barOptionButton.onGfxStateCallback+=delegate(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
			{
				if(eState==syvelinGui3dButtonProController.EGfxState.Selected)
				{
					if(_iconOption!=null && _iconOption.IconSelected!=null)
					{
						_barOptionButton.item.mesh.texture=(Texture2D)_iconOption.IconSelected;
						_barOptionButton.item.mesh.textureSize=_iconOption.IconSelectedTextureSize;
						_barOptionButton.item.mesh.textureOffset=_iconOption.IconSelectedTextureOffset;
						_barOptionButton.item.mesh.color=_iconOption.IconSelectedTextureColor;
					}
				}
				else
				{
					if(_iconOption!=null)
					{
						_barOptionButton.item.mesh.texture=(Texture2D)_iconOption.Icon;
						_barOptionButton.item.mesh.textureSize=_iconOption.IconTextureSize;
						_barOptionButton.item.mesh.textureOffset=_iconOption.IconTextureOffset;
						_barOptionButton.item.mesh.color=_iconOption.IconTextureColor;
					}
				}
			};
			
			
			// Until SetIconOption supplies an icon, the button has no texture, a clear colour, and
			// starts inactive.
			_barOptionButton.item.mesh.texture=null;
			_barOptionButton.item.mesh.color=Color.clear;
			
			
			_barOptionButton.text.text=string.Empty;
			_barOptionButton.text.Update();
			_barOptionButton.item.isActive=false;
		}
		
		// Four 0.001 steps leave _zHeight at -0.004.
		_zHeight=v.z;

	}	

	/// <summary>
	/// Ends the base and the three plain meshes built in onAwake; the bar, list and option button
	/// made through the GUI system get no call here.
	/// </summary>
	public void onDestroy()
	{
		_base.onDestroy();

		_icon.Term();
		_back.Term();
		_lines.Term();
	}
	#endregion

	#region internal methods
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		// Copies the new layer to every child widget in one chained assignment, so they all share
		// the base item's layer.
		_barOptionButton.item.layer=_bar.item.layer=_lines.gameObject.layer=_list.item.layer=_icon.gameObject.layer=_back.gameObject.layer=oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// Passes the base transparency on to the bar, the separator line, the list and the option
		// button.
		_bar.item.transparency=_lines.transparency=_list.item.transparency=_barOptionButton.item.transparency=transparency;
	}	

	private void update_presentation()
	{
		// The bar spans the full width at one row of height, and the list takes the remaining
		// height directly below it; for example, a base of 400x600 with a row height of 60 gives a
		// bar of 400x60 and a list of 400x540 at y -60.
		_bar.item.size=new Vector3(_base.item.size.x,msUtility.CalculateHeightRow(0),_bar.item.size.z);
		_list.item.size=new Vector3(_base.item.size.x,_base.item.size.y-_bar.item.size.y,_base.item.size.z);
		_list.item.transform.localPosition=new Vector3(0,-_bar.item.size.y,_list.item.transform.localPosition.z);

		// The arrow is a quarter of a row height wide and as tall as the rendered title text,
		// centred vertically in the bar.
		_back.size=new Vector3(msUtility.CalculateHeightRow(0)/4,_bar.text.textBounds.size.y);
		_back.gameObject.transform.localPosition=new Vector3(0,-(_bar.item.size.y-_back.size.y)/2.0f,_back.gameObject.transform.localPosition.z);
		
		// The icon is 75 percent of the bar height and is right-aligned with a margin of one
		// eighth of a row; with a bar of 400x60 and a row of 60, the icon is 45, x = 400-45-7.5 =
		// 347.5 and y = -(60-45)/2 = -7.5.
		_icon.size=new Vector3(_bar.item.size.y*0.75f,_bar.item.size.y*0.75f,0);
		_icon.gameObject.transform.localPosition=new Vector3(_bar.item.size.x-_icon.size.x-msUtility.CalculateHeightRow(0)/8,-(_bar.item.size.y-_icon.size.y)/2.0f,-0.001f);

		// The title starts 1.2 arrow widths from the left edge so that it clears the back arrow.
		_bar.text.offset=new Vector3((_back.size.x)*1.2f,0,0);
		_bar.text.Update();
		_back.Update();
		_icon.Update();
	

		// The separator runs along the bottom edge of the bar, from x 0 to the bar width.
		_linesPoints[0].x=0;
		_linesPoints[0].y=-_bar.item.size.y;
		_linesPoints[1].x=_bar.item.size.x;
		_linesPoints[1].y=-_bar.item.size.y;
		_lines.SetMixedLine(_linesPoints,_linesColors);
		_lines.Update();
	
		// The text container leaves out the icon width so the title stops before the icon; the bar
		// is then moved to z -0.050, in front of the list.
		_bar.text.containerSize=new Vector3(_bar.item.size.x-_icon.size.x,_bar.item.size.y);
		_bar.item.transform.localPosition=new Vector3(0,0,-0.050f);
		_bar.text.Update();
		
		// The option button matches the icon's size and sits just left of it; with the numbers
		// above, x = 400-45-7.5-45 = 302.5.
		_barOptionButton.item.size=new Vector3(_bar.item.size.y*0.75f,_bar.item.size.y*0.75f,0);
		_barOptionButton.item.transform.localPosition=new Vector3(
		                                                          _bar.item.size.x-_barOptionButton.item.size.x-
		                                                          msUtility.CalculateHeightRow(0)/8-
		                                                          _icon.size.x,
		                                                          -(_bar.item.size.y-_icon.size.y)/2.0f,
		                                                          -0.001f
		                                                         );
		_barOptionButton.item.mesh.scale=msUtility.CalculateScale(_barOptionButton.item.size,0.75f);
		_barOptionButton.item.mesh.Update();
	}


	/// <summary>
	/// Passes straight through to the inner list, which exists only after onAwake.
	/// </summary>
	public void AddItem(syvelinIGui3dBaseController item)
	{
		_list.AddItem(item);
	}

	public void RemoveAllItems(bool destroy=true)
	{
		_list.RemoveAllItems(destroy);
	}

	private void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{


	}
	
	
	/// <summary>
	/// Keeps the model so the option button's state handler can swap icons later, and applies the
	/// normal icon now; a null model clears the stored one but leaves the current mesh look.
	/// </summary>
	public void SetIconOption(IconModel icon)
	{
		_iconOption=icon;
		if(_iconOption!=null)
		{
			_barOptionButton.item.mesh.texture=(Texture2D)icon.Icon;
			_barOptionButton.item.mesh.textureSize=icon.IconTextureSize;
			_barOptionButton.item.mesh.textureOffset=icon.IconTextureOffset;
			_barOptionButton.item.mesh.color=icon.IconTextureColor;
		}
	}
	#endregion
}
