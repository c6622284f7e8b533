/*
 * Builds a numeric keypad under the host MonoBehaviour's GameObject: a skinned background item, a
 * centered text field, ten digit buttons and a line chart, all parented to that root. onAwake must
 * run before Update, onDestroy or any event, because it creates every object the other methods
 * touch. A click on a digit button stores the digit in lastNumber and then invokes
 * onNumberCallback with the controller, so the handler reads the digit from lastNumber. Screen and
 * size changes on the base item, and Update, re-run update_presentation to lay out a 3-by-4 grid,
 * while layer and transparency changes are copied onto the buttons, text and lines.
 */
using UnityEngine;

//--------------------------------------------------------------
public class syvelinGui3dNumericPadProController : syvelinIGui3dNumericPadProController
{
		#region Fields (8) 

		private MonoBehaviour _behaviour = null;
		private syvelinGui3dItem _baseItem = null;
		/// <summary>
		/// Indexed by digit: slot i holds the button labeled i, and update_presentation relies on
		/// this when placing 1 to 9 in rows and 0 below them.
		/// </summary>
		private syvelinIGui3dButtonProController[] _numbers = new syvelinIGui3dButtonProController[10];
		private syvelinGui3dMeshText _textItem = null;
		private syvelinGui3dMeshChart _lines = null;
		/// <summary>
		/// Eight chart points used as four pairs (0,1), (2,3), (4,5), (6,7). Each pair shares one
		/// y. The even entries keep the x of 0 set in onAwake, and the odd entries get the base
		/// width.
		/// </summary>
		private Vector3[] _linesPoints = new Vector3[8];
		private Color[] _linesColors = new Color[8];
		/// <summary>
		/// Stays -1 until the first button click.
		/// </summary>
		private int _lastNumber = -1;

		private syvelinGui3dNumericPadProNumberEvent _onNumberCallback = null;

		#endregion Fields 

		#region Constructors (1) 

        public syvelinGui3dNumericPadProController()
        {
        }

		#endregion Constructors 

		#region Properties (7) 

		public syvelinIGui3dItem item
		{
			get { return _baseItem; }
		}

		public syvelinIGui3dMeshText text
		{
			get { return _textItem; }
		}

		public float zHeight
		{
			get { return 0.0f; }
		}

		public syvelinIGui3dButtonProController[] numbers
		{
			get { return _numbers; }
		}

		public int lastNumber
		{
			get { return _lastNumber; }
		}

		public syvelinGui3dNumericPadProNumberEvent onNumberCallback
		{
			get { return _onNumberCallback; }
			set { _onNumberCallback = value; }
		}

		#endregion Properties 

		#region Methods (9) 

		public void Update()
		{
			update_presentation();
		}

		public void onAwake( MonoBehaviour behaviour )
		{
			_behaviour = behaviour;

			var oRoot = _behaviour.gameObject;

			// main image controller.
			_baseItem = new syvelinGui3dItem();
			_baseItem.Init( oRoot, oRoot.GetComponent<BoxCollider>(), this, 0 );

			_baseItem.onScreenChangedCallback += this.onScreenChanged;
			_baseItem.onLayerChangedCallback += this.onLayerChanged;
			_baseItem.onSizeChangedCallback += this.onSizeChanged;			
			_baseItem.onTransparencyCallback += this.onTransparencyChanged;

			// base controls
			_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
			_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
			// Every child is placed 0.001 along -z from the root, so it does not share the
			// background's depth plane.
			var zShift1 = new Vector3( 0.0f, 0.0f, -0.001f );

			// input field
			_textItem = new syvelinGui3dMeshText();
			_textItem.Init();
			_textItem.gameObject.name = "_textItem";
			_textItem.text = string.Empty;
			_textItem.anchor = TextAnchor.MiddleCenter;
			_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
			_textItem.gameObject.transform.parent = oRoot.transform;
			_textItem.gameObject.transform.localPosition = zShift1;

			// num pad
			for( var i = 0; i < _numbers.Length; i++ )
			{
				var oItem = syvelin.Unity.Gui.System.CreateButton();
				oItem.item.gameObject.name = i.ToString();
				oItem.item.transform.parent = oRoot.transform;
				oItem.item.transform.localPosition = zShift1;
				oItem.label = oItem.item.gameObject.name;
				oItem.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
				// Selected makes the button opaque with the selected skin colors. LongDown halves
				// the normal skin colors. NotSelected makes it transparent again with the normal
				// colors. Disable uses the disabled colors. Each case calls text.Update after
				// changing the text color.
				oItem.onGfxStateCallback += delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
				{
					switch( eState )
					{
					case syvelinGui3dButtonProController.EGfxState.Selected :
						sender.item.mesh.isTrasparent = false;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
						sender.text.Update();
						break;
					case syvelinGui3dButtonProController.EGfxState.LongDown :
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
						sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
						sender.text.Update();
						break;
					case syvelinGui3dButtonProController.EGfxState.NotSelected :
						sender.item.mesh.isTrasparent = true;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
						sender.text.Update();
						break;
					case syvelinGui3dButtonProController.EGfxState.Disable :
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
						sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
						sender.text.Update();
						break;
					}
				};
				// The button is updated once before it is stored, so it starts from its initial
				// state.
				oItem.Update();
				_numbers[i] = oItem;
			}

			// button clicked
			_numbers[0].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 0;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};
			
			_numbers[1].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 1;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[2].onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				_lastNumber = 2;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[3].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 3;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[4].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 4;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[5].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 5;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			
			
			_numbers[6].onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				_lastNumber = 6;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[7].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 7;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[8].onClickedCallback += delegate( syvelinIGui3dButtonProController sender ) 
			{
				_lastNumber = 8;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			_numbers[9].onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				_lastNumber = 9;
				if( _onNumberCallback != null )
				{
					_onNumberCallback(this);
				}
			};			

			// lines
			_lines = new syvelinGui3dMeshChart();
			_lines.Init();
			_lines.gameObject.name = "_lines";
			_lines.gameObject.transform.parent = oRoot.transform;
			_lines.gameObject.transform.localPosition = zShift1;
			// The chart object is turned 90 degrees about z, so its point coordinates are not in
			// the same axes as the buttons' local positions.
			_lines.gameObject.transform.Rotate(0.0f,0.0f,90.0f);
			_lines.eType = EChartType.MixedLine;
			_lines.color = syvelin.Unity.Gui.System.skin.lineColor;
			// All eight colors are white. Points start at zero, and the x of even points is never
			// written again.
			for( int i = 0; i < _linesColors.Length; i++ )
			{
				_linesColors[i] = Color.white;
				_linesPoints[i] = Vector3.zero;
			}
		}

		public void onDestroy()
		{
			_lines.Term();
			_textItem.Term();
			_baseItem.Term();
		}

        private void onScreenChanged( float w, float h )
		{
			update_presentation();
		}

        private void onLayerChanged( GameObject oObj, int previousLayer )
        {
			for( int i = 0; i < _numbers.Length; i++ )
			{
				_numbers[i].item.layer = oObj.layer;
			}

			// A chained assignment gives the lines and the text the same layer as the base object.
			_lines.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
		}        

        private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
        {
			update_presentation();
		}

        private void onTransparencyChanged( float transparency )
        {
			for( int i = 0; i < _numbers.Length; i++ )
			{
				_numbers[i].item.transparency = transparency;
			}
			
			// A chained assignment sets the same transparency on the lines and the text.
			_lines.transparency = _textItem.transparency = transparency;
		}

		private void update_presentation()
		{
			// text
			_textItem.containerSize = _baseItem.size;
			_textItem.Update();

			// graphic
			var newScale = Vector3.one;
			var newSize = _baseItem.size;
			var newPosition = _textItem.transform.localPosition;

			// The base is split into 3 columns and 4 rows. A 300x400 base gives 100x100 cells.
			newSize.x /= 3.0f;
			newSize.y /= 4.0f;

			// The mesh scale is shrunk along the longer cell axis by the ratio. For a 600x400
			// base, the cell is 200x100, the ratio is 2, and the scale becomes (0.5,1,1). For
			// 300x800, the cell is 100x200, the ratio is 0.5, and the scale becomes (1,0.5,1).
			float ratios = newSize.x/newSize.y;
			if( ratios >= 1.0f ) 
			{
				newScale.x /= ratios;
			}
			else 
			{
				newScale.y *= ratios;
			}

			// Starting one row above 0 lets the first i%3==0 step land on y = 0. Buttons 1-3 go at
			// y 0, 4-6 at -h and 7-9 at -2h, with x at 0, w and 2w. Z stays at the text's local z.
			newPosition.y = newSize.y;
			for( int i = 0; i < 9; i++ ) 
			{
				if( i % 3 == 0 ) 
				{
					newPosition.y -= newSize.y;
					newPosition.x = 0;
				}
				else
				{
					newPosition.x += newSize.x;
				}

				_numbers[i+1].item.mesh.scale = newScale;
				_numbers[i+1].item.size = newSize;
				_numbers[i+1].item.transform.localPosition = newPosition;
			}

			// Digit 0 goes in the middle column of a fourth row: x = w, y = -3h.
			newPosition.x = newSize.x;
			newPosition.y -= newSize.y;

			_numbers[0].item.mesh.scale = newScale;
			_numbers[0].item.size = newSize;
			_numbers[0].item.transform.localPosition = newPosition;

			// Rows sit at y = 0, -h, -2h and -3h, and each spans x from 0 to the full base width.
			_linesPoints[1].x = _linesPoints[3].x = _linesPoints[5].x = _linesPoints[7].x = _baseItem.size.x;
			_linesPoints[0].y = _linesPoints[1].y = 0.0f;
			_linesPoints[2].y = _linesPoints[3].y = -newSize.y;
			_linesPoints[4].y = _linesPoints[5].y = newSize.y*-2;
			_linesPoints[6].y = _linesPoints[7].y = newSize.y*-3;
			_lines.SetMixedLine(_linesPoints,_linesColors);
			_lines.Update();
		}

		#endregion Methods 
}
