/*
 * Drives a 3D GUI chart widget made of a background item, a title text, a stack of chart meshes
 * and a set of positioned text labels, all parented to one GameObject. onAwake must run first,
 * because it creates the base item that every chart and label is attached to. BuildFromJsonData
 * parses a JSON document into labels (through AddText) and charts (through SetChartsCount,
 * SetCurrentChart and the per-chart properties), then calls Update. update_presentation lays
 * everything out from the base item's size, and it runs again whenever the screen or the item size
 * changes. Most chart properties read or write only the chart selected by _currentChart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

using fastJSON;

public class syvelinGui3dChartController : syvelinIGui3dChartController, syvelinIGui3dBaseController
{
	/// <summary>
	/// One chart layer: its mesh plus the orientation and value range that update_presentation uses
	/// to size and offset it. With the defaults min 0 and max 1, the range is 1 and the zero line
	/// sits at the bottom.
	/// </summary>
	private class ChartData
	{
		public syvelinGui3dMeshChart	mesh;
		public EChartOrientation	eOrientation;
		public float				min;
		public float				scale = 1;
		public float				max = 1;

		/// <summary>
		/// Creates a white chart mesh, parented under oParent at the given local position. The z of
		/// that position is later kept as the layer's depth.
		/// </summary>
		public ChartData( GameObject oParent, Vector3 position )
		{
			mesh = new syvelinGui3dMeshChart( 0 );
			mesh.Init();
			mesh.color = Color.white;
			mesh.gameObject.transform.parent = oParent.transform;
			mesh.gameObject.transform.localPosition = position;
		}

		/// <summary>
		/// Tears down the mesh and destroys its GameObject. The ChartData must not be used
		/// afterwards.
		/// </summary>
		public void Term()
		{
			mesh.Term();
			GameObject.Destroy( mesh.gameObject );
			mesh = null;
		}
	};

	/// <summary>
	/// A free text label. Position is stored as fractions of the widget size and rotation as Euler
	/// angles, and update_presentation applies both on every pass.
	/// </summary>
	private class ChartTextData
	{
		public syvelinGui3dMeshText		text;
		public Vector3				position = Vector3.zero;
		public Vector3				rotation = Vector3.zero;

		public ChartTextData( GameObject oParent, Vector3 vPosition, Vector3 vRotation )
		{
			position = vPosition;
			rotation = vRotation;

			text = new syvelinGui3dMeshText( 0 );
			text.Init();
			text.transform.parent = oParent.transform;				
			// Sizes the container to the text's current bounds so the label box fits its content.
			text.containerSize = text.textBounds.size;
		}

		public void Term()
		{
			GameObject.Destroy( text.gameObject );
			text = null;	
		}
	};

	private syvelinGui3dItem									_baseItem;
	private syvelinGui3dMeshText								_textItem;

	/// <summary>
	/// Chart layers in stacking order; index i sits at z = -(0.02 + i*0.001).
	/// </summary>
	private List< ChartData >								_charts = new List< ChartData >();
	private List< ChartTextData >							_texts = new List< ChartTextData >();
	/// <summary>
	/// Index of the chart that meshChart, eOrientation, scale, min and max act on.
	/// </summary>
	private int												_currentChart = 0;


	public syvelinGui3dChartController()
	{
	}

	public syvelinIGui3dItem item
	{
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _textItem; }
	}

	public float zHeight { get { return 0.0f; } }

	/// <summary>
	/// Resizes the chart stack to count layers, keeping existing ones, and always resets the
	/// selection to chart 0. A count of 0 or less is raised to 1, so at least one chart always
	/// exists.
	/// </summary>
	public void SetChartsCount( int count )
	{
		if ( count < 2 )
		{
			count = 1;
		}

		if ( _charts.Count != count )
		{
			if ( count > _charts.Count )
			{
				for ( int i = _charts.Count; i < count; i++ )
				{
					// Each new layer is pushed 0.001 further along negative z so layers don't
					// overlap. For example, i = 0 gives -0.02 and i = 2 gives -0.022.
					ChartData chartData = new ChartData( _baseItem.gameObject, new Vector3( 0, 0, -( 0.02f + i * 0.001f ) ) );
					chartData.mesh.gameObject.name += i;
					chartData.mesh.gameObject.layer = _baseItem.layer;
					_charts.Add( chartData );
				}
			}
			else
			{
				// Removes layers from the end. For example, going from 5 to 2 gives n = 3, which
				// terminates indices 4, 3 and 2 and then removes range (2, 3).
				int n = _charts.Count - count; 
				int j = _charts.Count - 1;
				for ( int i = 0; i < n; i++ )
				{
					ChartData chartData = _charts[ j ];
					chartData.Term();
					_charts[ j ] = null;
					j--;
				}
				_charts.RemoveRange( count, n );
			}
		}

		SetCurrentChart( 0 );
	}

	/// <summary>
	/// Adds a label whose position is a fraction of the widget size (x across; y = 0 is the bottom,
	/// 1 the top). fontSize is scaled relative to 17, so 17 leaves the size unchanged and 34
	/// doubles it. Any value of 0 or less keeps the default.
	/// </summary>
	public void AddText( string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1 )
	{
		ChartTextData textData = new ChartTextData( _baseItem.gameObject, position, rotation );

		textData.text.editable = false;
		textData.text.color = color;
		textData.text.fontStyle = eStyle;
		textData.text.anchor = eAnchor;
		textData.text.text = strText;
		textData.text.fontResolution *= 1.5f;

		if (fontSize > 0)
		{
			textData.text.fontSize *= fontSize / 17f;
		}

		// The text must be updated before textBounds is read, so that containerSize matches the
		// rendered string.
		textData.text.Update();
		textData.text.containerSize = textData.text.textBounds.size;
		textData.text.gameObject.layer = _baseItem.layer;

		_texts.Add( textData );
	}

	/// <summary>
	/// Terminates every label and empties the list. BuildFromJsonData calls this first so that a
	/// rebuild replaces labels instead of adding to them.
	/// </summary>
	public void ClearText()
	{
		for ( int i = 0; i < _texts.Count; i++ )
		{
			ChartTextData textData = _texts[ i ];
			textData.Term();
			_texts[ i ] = null;
		}

		_texts.Clear();
	}

	/// <summary>
	/// Selects the chart that the per-chart properties target. An id at or past the end is clamped
	/// to the last chart; for example, with 3 charts an id of 5 selects 2.
	/// </summary>
	public void SetCurrentChart( int id )
	{
		if ( id == 0 )
		{
			_currentChart = id;
		}
		else if ( id >= _charts.Count )
		{
			_currentChart = _charts.Count - 1;
			return;
		}

		_currentChart = id;
	}

	/// <summary>
	/// The mesh of the currently selected chart.
	/// </summary>
	public syvelinIGui3dMeshChart meshChart { get { return _charts[ _currentChart ].mesh; } }

	public EChartOrientation eOrientation
	{
		get { return _charts[ _currentChart ].eOrientation; }
		set { _charts[ _currentChart ].eOrientation = value; }
	}

	/// <summary>
	/// The background colour belongs to the shared base item, not to any one chart.
	/// </summary>
	public Color backgroundColor
	{
		get { return _baseItem.mesh.color; }
		set { _baseItem.mesh.color = value; }
	}

	public float scale
	{
		get { return _charts[ _currentChart ].scale; }
		// Clamps the stored value into [0, 1]; for example, 1.4 becomes 1 and -0.2 becomes 0.
		set { _charts[ _currentChart ].scale = value; if ( _charts[ _currentChart ].scale > 1 ) { _charts[ _currentChart ].scale = 1; } if ( _charts[ _currentChart ].scale < 0 ) { _charts[ _currentChart ].scale = 0; } }
	}

	public float min
	{
		get { return _charts[ _currentChart ].min; }
		set { _charts[ _currentChart ].min = value; }
	}

	public float max
	{
		get { return _charts[ _currentChart ].max; }
		set { _charts[ _currentChart ].max = value; }
	}

	public void Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Builds the base item from oObj and its BoxCollider with a transparent background, hooks the
	/// screen, layer and size callbacks, and adds the title text at z -0.01, just in front of the
	/// first chart layer at -0.02. SetChartsCount needs _baseItem, so it must come after the item
	/// is created.
	/// </summary>
	public void onAwake( GameObject oObj )
	{
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this, 0 );
		_baseItem.mesh.color = Color.clear;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update();

		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;

		_textItem = new syvelinGui3dMeshText( 0 );
		_textItem.Init();
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = new Vector3( 0, 0, -0.01f );

		SetChartsCount( 1 );
		SetCurrentChart( 0 );

		_baseItem.selectionCallbacks.onClickedCallback += onClicked;
	}

	/// <summary>
	/// Releases every chart mesh, then the base item, then the labels.
	/// </summary>
	public void onDestroy()
	{
		for ( int i = 0; i < _charts.Count; i++ )
		{
			ChartData chartData = _charts[ i ];
			chartData.Term();
			chartData = null;
			_charts[ i ] = null;
		}
		_charts.Clear();

		_baseItem.Term();

		ClearText();
	}

	private void onScreenChanged( float w, float h )
	{
		update_presentation();
	}

	/// <summary>
	/// Moves the title, every chart mesh and every label onto the item's new layer so they render
	/// together.
	/// </summary>
	private void onLayerChanged( GameObject oObj, int previousLayer )
	{
		_textItem.gameObject.layer = oObj.layer;

		for ( int i = 0; i < _charts.Count; i++ )
		{
			_charts[ i ].mesh.gameObject.layer = oObj.layer;
		}
		for ( int i = 0; i < _texts.Count; i++ )
		{
			_texts[ i ].text.gameObject.layer = oObj.layer;
		}
	}

	private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		update_presentation();
	}

	private void onClicked( syvelinSelectionManager.SelectionData oData )
	{
	}

	/// <summary>
	/// Lays out every chart and label from the current widget size. Each chart keeps its own z
	/// depth, its mesh canvas is stretched by the widget size over the value range, and the mesh is
	/// shifted so that value 0 lands at the right place.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		float textHeight = 0;
		for ( int i = 0; i < _charts.Count; i++ )
		{
			ChartData chartData = _charts[ i ];
			// The layer depth set at creation is read back and reused, so the stacking survives
			// each relayout.
			float chartHeight = chartData.mesh.gameObject.transform.localPosition.z;
			float chartMin = chartData.min;
			float chartMax = chartData.max;
			// Signed position of zero within the range. For example, min -1 and max 2 give -1/3,
			// so zero sits a third of the way up; only its absolute value is used below.
			float zeroHeight = chartData.min / ( chartData.max - chartData.min ); 
			float scaledWidth = chartMax - chartMin;

			switch ( chartData.eOrientation )
			{
				case EChartOrientation.Horizontal:
				{
					chartData.mesh.transform.localRotation = Quaternion.identity;
					chartData.mesh.transform.Rotate( 0, 0, 90 );
					// The mesh is turned 90 degrees about z, so its canvas width follows the
					// widget height divided by the range, and its height follows the widget width.
					chartData.mesh.canvasSize = new Vector3( _baseItem.size.y / scaledWidth, _baseItem.size.x, 0 );
					chartData.mesh.Update();

					float x = 0;
					// For example, with a widget height of 3 and |zeroHeight| = 1/3, y = Lerp(-3,
					// 0, 1/3) = -2.
					float y = Mathf.Lerp( -_baseItem.size.y, 0, Mathf.Abs( zeroHeight ) );
					chartData.mesh.transform.localPosition = new Vector3( x, y, chartHeight );
				}
				break;
				case EChartOrientation.Vertical:
				{
					chartData.mesh.transform.localRotation = Quaternion.identity;
					chartData.mesh.canvasSize = new Vector3( _baseItem.size.x, _baseItem.size.y / scaledWidth, 0 );
					chartData.mesh.Update();

					float x = 0;
					// The offset computed here is applied as the x coordinate, because the
					// position is built as (y, x, depth).
					float y = Mathf.Lerp( 0, _baseItem.size.x, Mathf.Abs( zeroHeight ) );
					chartData.mesh.transform.localPosition = new Vector3( y, x, chartHeight );
				}
				break;
			}

			// After the loop this holds the depth of the last chart, which is the one furthest
			// along negative z.
			textHeight = chartHeight;
		}
		// Labels go one more step along negative z past the last chart layer.
		textHeight += -0.001f;

		Vector3 sizeToUse = _baseItem.size;
		for ( int i = 0; i < _texts.Count; i++ )
		{
			ChartTextData textData = _texts[ i ];
			// The rotation is reset before Rotate so the stored Euler angles don't accumulate over
			// repeated passes.
			textData.text.transform.localRotation = Quaternion.identity;
			textData.text.containerSize = textData.text.textBounds.size;
			// Converts fractions into local units with y measured down from the top. For example,
			// with a height of 2, y = 0.5 maps to -1 and y = 1 maps to 0.
			textData.text.transform.localPosition = new Vector3( textData.position.x * sizeToUse.x, textData.position.y * sizeToUse.y - sizeToUse.y, textHeight );
			textData.text.transform.Rotate( textData.rotation );
		}
	}



	/// <summary>
	/// Returns a sample document in the format BuildFromJsonData reads: a "text" array of labels
	/// and a "data" array of five charts, one each of types column, arealine and mixedline and two
	/// of type line. Every value is written as a string, and the reader converts them.
	/// </summary>
	public static string BuildDemoJson()
	{
		// Each label uses x and y as size fractions, r as rotation about z in degrees, s as the
		// style code, a as the anchor code, pt as the font size, and rgba as a hex colour. The
		// fragment begins with the "text" key and is wrapped in braces on return.
		string textJson = ""+
"\"text\":[" +

// origin

"\t{ "+
"\"name\":\"Origin 0\t\","+
"\"x\":\"0\","+
"\"y\":\"0\","+	
"\"r\":\"45\","+ 
"\"s\":\"b\","+
"\"a\":\"mr\","+
"\"pt\":\"17\","+
"\"rgba\":\"FFFFFFFF\""+
" }," +

// threshold

"\t{ "+
"\"name\":\"Threshold (10)\t\","+
"\"x\":\"0\","+
"\"y\":\"0.1\","+	
"\"r\":\"0\","+
"\"s\":\"n\","+
"\"a\":\"mr\","+
"\"pt\":\"17\","+
"\"rgba\":\"FFFFFF44\""+
" },"+

// average

"\t{ "+
"\"name\":\"Average   (50)\t\","+
"\"x\":\"0\","+
"\"y\":\"0.5\","+
"\"r\":\"0\","+
"\"s\":\"n\","+
"\"a\":\"mr\","+
"\"pt\":\"17\","+
"\"rgba\":\"FFFFFFAA\""+
" }," +

// max

"\t{ "+
"\"name\":\"Max      (100)\t\","+
"\"x\":\"0\","+
"\"y\":\"1\","+	
"\"r\":\"0\","+
"\"s\":\"n\"," +
"\"a\":\"mr\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

// bars

"\t{ "+
"\"name\":\"Bar 1\","+
"\"x\":\"0\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

"\t{ "+
"\"name\":\"Bar 2\","+
"\"x\":\"0.3\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

"\t{ "+
"\"name\":\"Bar 3\","+
"\"x\":\"0.5\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

"\t{ "+
"\"name\":\"Bar 4\","+
"\"x\":\"0.8\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

"\t{ "+
"\"name\":\"Bar 5\","+
"\"x\":\"0.9\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }," +

"\t{ "+
"\"name\":\"Bar 6\","+
"\"x\":\"1\","+
"\"y\":\"0\","+	
"\"r\":\"90\","+ 
"\"s\":\"n\","+
"\"a\":\"ur\","+
"\"pt\":\"17\","+
"\"rgba\":\"FF000099\""+
" }"+
"]";

		// A column chart: each bar has a width w, a position x and parallel "steps" and "rgba"
		// arrays, paired by index.
		string chartColumnJson = ""+
"{"+
"\t\"name\":\"Random Column\","+
"\t\"type\":\"column\","+
"\t\"min\":\"-1\","+			
"\t\"max\":\"2\","+
"\t\"bg_rgba\":\"FF00FF22\","+
"\t\"bars\":["+
"\t  { \"w\":\"0.1\", \"x\":\"0.\" , \"steps\":[ \"0.1\",\"0.4\",\"0.5\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] },"+
"\t  { \"w\":\"0.1\", \"x\":\"0.3\" , \"steps\":[ \"-0.1\",\"-0.4\",\"-0.5\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] },"+
"\t  { \"w\":\"0.1\", \"x\":\"0.5\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] },"+
"\t  { \"w\":\"0.1\", \"x\":\"0.8\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] },"+
"\t  { \"w\":\"0.1\", \"x\":\"0.9\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] },"+
"\t  { \"w\":\"0.1\", \"x\":\"1\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] }"+
"\t]}";

		// An area line defined by a list of x/y points with a single fill colour.
		string chartAreaLineJson = ""+
"{"+
"\t\"name\":\"Random AreaLine\","+
"\t\"type\":\"arealine\","+
"\t\"min\":\"0\","+
"\t\"max\":\"1\","+
"\t\"bg_rgba\":\"FF000022\","+
"\t\"rgba\":\"FFFFFF22\","+
"\t\"points\":["+
"\t  { \"x\":\"0.\", \"y\":\"0\" },"+
"\t  { \"x\":\"1\", \"y\":\"1\" }"+
"\t]}";

		string chartLine0Json = ""+
"{"+
"\t\"name\":\"Random Line\","+
"\t\"type\":\"line\","+
"\t\"min\":\"0\","+
"\t\"max\":\"1\","+
"\t\"bg_rgba\":\"FF000022\","+
"\t\"rgba\":\"00FF00BB\","+
"\t\"points\":["+
"\t  { \"x\":\"0\", \"y\":\"0.1\" },"+
"\t  { \"x\":\"0.5\", \"y\":\"0.8\" },"+
"\t  { \"x\":\"0.75\", \"y\":\"0\" },"+
"\t  { \"x\":\"1\", \"y\":\"1\" }"+
"\t]}";

		// Line points with a "colors" array that holds one entry per point.
		string chartLine1Json = ""+
"{"+
"\t\"name\":\"Random Line\","+
"\t\"type\":\"line\","+
"\t\"min\":\"0\","+
"\t\"max\":\"1\","+
"\t\"bg_rgba\":\"FF000022\","+
"\t\"rgba\":\"00FF00BB\","+
"\t\"points\":["+
"\t  { \"x\":\"0\", \"y\":\"0.9\" },"+
"\t  { \"x\":\"0.1\", \"y\":\"0.8\" },"+
"\t  { \"x\":\"0.3\", \"y\":\"0.7\" },"+
"\t  { \"x\":\"1\", \"y\":\"0\" }"+
"\t],"+
"\t\"colors\":["+
"\t \"FF0000FF\",    \"FF000066\","+
"\t \"110000AA\","+
"\t \"0F00F0FF\""+
"\t]}";

		// Each point entry holds two endpoints (x0, y0) and (x1, y1), and "colors" holds one
		// colour per entry.
		string chartLine2Json = ""+
"{"+
"\t\"name\":\"Mixed Line\","+
"\t\"type\":\"mixedline\","+
"\t\"min\":\"0\","+
"\t\"max\":\"1\","+
"\t\"bg_rgba\":\"0000FF11\","+
"\t\"rgba\":\"FFFFFFAA\","+
"\t\"points\":["+
"\t  { \"x0\":\"0\", \"y0\":\"0\",\"x1\":\"1\", \"y1\":\"0\" },"+
"\t  { \"x0\":\"0\", \"y0\":\"0.5\",\"x1\":\"1\", \"y1\":\"0.5\" },"+
"\t  { \"x0\":\"0\", \"y0\":\"1\",\"x1\":\"1\", \"y1\":\"1\" }"+
"\t],"+
"\t\"colors\":["+
"\t \"FFFF00FF\",    \"FFFFFFFF\","+
"\t \"FF0000FF\""+
"\t]}";

		return "{" + textJson + ",\"data\":["+chartColumnJson+","+chartAreaLineJson+","+chartLine0Json+","+chartLine1Json+","+chartLine2Json+"]}";
	}


	/// <summary>
	/// Rebuilds labels and charts from a JSON string. A null parse result, a missing or empty
	/// "data" array, or any exception thrown along the way leaves a single cleared chart with a
	/// transparent background. Labels already added before an exception stay in place.
	/// </summary>
	public void BuildFromJsonData( string strJsonData )
	{
		try
		{
			ClearText();


			Dictionary<string,object> main = fastJSON.JSON.Parse( strJsonData ) as Dictionary<string,object>;

			if ( main != null )
			{
				if ( main.ContainsKey( "text" ) )
				{
					List<object> texts = main[ "text" ] as List<object>;

					for ( int n = 0; n < texts.Count; n++ )
					{
						Dictionary<string,object> text = texts[ n ] as Dictionary<string,object>;
						TextAnchor ta = TextAnchor.MiddleCenter;
						FontStyle fs = FontStyle.Normal;
						int pt = -1;
						Vector3 c = Vector3.zero;
						Vector3 o = Vector3.zero;
						Color color = syvelinGui3dSystem.cursorColor;
						string name = string.Empty;

						// An unparsable or NaN x or y falls back to 0, which is the widget's left
						// or bottom edge.
						if ( !float.TryParse( text[ "x" ].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out o.x ) )
						{
							o.x = 0;
						}
						if ( !float.TryParse( text[ "y" ].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out o.y ) )
						{
							o.y = 0;
						}

						if ( float.IsNaN( o.x ) )
						{
							o.x = 0;
						}
						if ( float.IsNaN( o.y ) )
						{
							o.y = 0;
						}

						// r is stored as the z component of the label's Euler rotation.
						c.z = float.Parse( text[ "r" ].ToString(), CultureInfo.InvariantCulture );
						pt = int.Parse( text[ "pt" ].ToString() );

						// Without "rgba", the label keeps the system cursor colour.
						if ( text.ContainsKey ("rgba" ) )
						{
							color = syvelinMathUtility.ColorFromHex( text[ "rgba" ].ToString() );
						}

						// Unknown style or anchor codes leave the defaults of Normal and
						// MiddleCenter.
						switch ( text[ "s" ].ToString() )
						{
							case "n": fs = FontStyle.Normal; break;
							case "b": fs = FontStyle.Bold; break;
							case "i": fs = FontStyle.Italic; break;
							case "bi": fs = FontStyle.BoldAndItalic; break;
						}

						switch ( text[ "a" ].ToString() )
						{
							case "ul": ta = TextAnchor.UpperLeft; break;
							case "uc": ta = TextAnchor.UpperCenter; break;
							case "ur": ta = TextAnchor.UpperRight; break;
							case "ml": ta = TextAnchor.MiddleLeft; break;
							case "mc": ta = TextAnchor.MiddleCenter; break;
							case "mr": ta = TextAnchor.MiddleRight; break;
							case "ll": ta = TextAnchor.LowerLeft; break;
							case "lc": ta = TextAnchor.LowerCenter; break;
							case "lr": ta = TextAnchor.LowerRight; break;
						}

						name = text[ "name" ].ToString();

						AddText( name, o, color, c, ta, fs, pt );
					}
				}

				List<object> chartList = null;
				if ( main.ContainsKey( "data" ) )
				{
					chartList = main[ "data" ] as List<object>;
				}
				
				if ( chartList != null && chartList.Count > 0 )
				{
					// Creates one layer per entry. Each entry is then filled after
					// SetCurrentChart(i), so min, max, backgroundColor and meshChart all target
					// that layer.
					SetChartsCount( chartList.Count );

					for ( int i = 0; i < chartList.Count; i++ )
					{
						SetCurrentChart( i );
						Dictionary<string,object> chart = chartList[ i ] as Dictionary<string,object>;
						// An unrecognised type string falls back to Column.
						EChartType ct = EChartType.Column;
						string ctStr = chart[ "type" ].ToString();
						if ( ctStr.Equals( "column" ) )
						{
							ct = EChartType.Column;
						}
						else if ( ctStr.Equals( "arealine" ) )
						{
							ct = EChartType.AreaLine;
						}
						else if ( ctStr.Equals( "line" ) )
						{
							ct = EChartType.Line;
						}
						else if ( ctStr.Equals( "mixedline" ) )
						{
							ct = EChartType.MixedLine;
						}
						min = float.Parse( chart[ "min" ].ToString(), CultureInfo.InvariantCulture );
						max = float.Parse( chart[ "max" ].ToString(), CultureInfo.InvariantCulture );

						// An empty range is replaced by 0..1, so update_presentation never divides
						// by zero in zeroHeight or in the canvas scaling.
						if ( Mathf.Abs( max - min ) == 0 )
						{
							min = 0;
							max = 1;
						}

						// Every chart writes the shared background, so the last chart's bg_rgba is
						// the one that stays.
						backgroundColor = syvelinMathUtility.ColorFromHex( chart[ "bg_rgba" ].ToString() );

						meshChart.eType = ct;
						switch ( ct )
						{
							case EChartType.Column:
							{
								if ( chart.ContainsKey( "bars" ) )
								{
									List<object> barList = chart[ "bars" ] as List<object>;
									// Sizes the bar set before it is filled. Each bar's step count
									// comes from its "steps" list, and step k takes colour k from
									// the parallel "rgba" list.
									meshChart.SetBars( barList.Count );

									for ( int j = 0; j < barList.Count; j++ )
									{
										Dictionary<string,object> bar = barList[ j ] as Dictionary<string,object>;
										List<object> stepList = bar[ "steps" ] as List<object>;
										List<object> colorList = bar[ "rgba" ] as List<object>;
										int count = stepList.Count;
										meshChart.SetBarProperties( j, float.Parse( bar[ "w" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( bar[ "x" ].ToString(), CultureInfo.InvariantCulture ), count );

										for ( int k = 0; k < count; k++ )
										{
											meshChart.SetBarStepProperties( j, k, float.Parse( stepList[ k ].ToString(), CultureInfo.InvariantCulture ), syvelinMathUtility.ColorFromHex( colorList[ k ].ToString() ) );
										}
									}
								}
							}
							break;
							case EChartType.AreaLine:
							{
								List<object> pointList = chart[ "points" ] as List<object>;
								string c = chart[ "rgba" ].ToString();
								Color	color = Color.white;
								// An empty colour string leaves the area white.
								if ( !string.IsNullOrEmpty( c ) )
								{
									color = syvelinMathUtility.ColorFromHex( chart[ "rgba" ].ToString() );
								}
								Vector3[] points = new Vector3[ pointList.Count ];

								for ( int j = 0; j < pointList.Count; j++ )
								{
									Dictionary<string,object> point = pointList[ j ] as Dictionary<string,object>;
									points[ j ] = new Vector3( float.Parse( point[ "x" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y" ].ToString(), CultureInfo.InvariantCulture ), 0 );
								}
								meshChart.SetAreaLine( points, color );
							}
							break;
							case EChartType.Line:
							{
								List<object> pointList = chart[ "points" ] as List<object>;
								string c = chart[ "rgba" ].ToString();
								Color	referenceColor = Color.white;
								if ( !string.IsNullOrEmpty( c ) )
								{
									referenceColor = syvelinMathUtility.ColorFromHex( chart[ "rgba" ].ToString() );
								}
								Color[] colors = new Color[ pointList.Count ];
								Vector3[] points = new Vector3[ pointList.Count ];

								// With "colors", each point takes the colour at its own index;
								// without it, every point uses the chart's "rgba" colour, or white
								// if that is empty.
								if ( chart.ContainsKey( "colors" ) )
								{
									List<object> colorList = chart[ "colors" ] as List<object>;

									for ( int j = 0; j < pointList.Count; j++ )
									{
										Dictionary<string,object> point = pointList[ j ] as Dictionary<string,object>;
										points[ j ] = new Vector3( float.Parse( point[ "x" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										colors[ j ] = syvelinMathUtility.ColorFromHex( colorList[ j ].ToString() );
									}
								}
								else
								{
									for ( int j = 0; j < pointList.Count; j++ )
									{
										Dictionary<string,object> point = pointList[ j ] as Dictionary<string,object>;
										points[ j ] = new Vector3( float.Parse( point[ "x" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										colors[ j ] = referenceColor;
									}
								}

								meshChart.SetLine( points, colors );
							}
							break;
							case EChartType.MixedLine:
							{
								List<object> pointList = chart[ "points" ] as List<object>;
								string c  = chart[ "rgba" ].ToString();
								Color	referenceColor = Color.white;
								if ( !string.IsNullOrEmpty( c ) )
								{
									referenceColor = syvelinMathUtility.ColorFromHex( chart[ "rgba" ].ToString() );
								}

								// Each entry yields two points, so the arrays are twice the entry
								// count; for example, 3 entries give 6 points. Both endpoints of a
								// segment share that entry's colour.
								Color[] colors = new Color[ pointList.Count * 2 ];
								Vector3[] points = new Vector3[ pointList.Count * 2 ];
								int p = 0;
								if ( chart.ContainsKey( "colors" ) )
								{
									List<object> colorList = chart[ "colors" ] as List<object>;

									int j = 0;
									while ( j < pointList.Count )
									{
										Dictionary<string,object> point = pointList[ j ] as Dictionary<string,object>;
										points[ p ] = new Vector3( float.Parse( point[ "x0" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y0" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										points[ p + 1 ] = new Vector3( float.Parse( point[ "x1" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y1" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										colors[ p ] = syvelinMathUtility.ColorFromHex( colorList[ j ].ToString() );
										colors[ p + 1 ] = colors[ p ];
										j++;
										p += 2;
									}
								}
								else
								{
									int j = 0;
									while ( j < pointList.Count )
									{
										Dictionary<string,object> point = pointList[ j ] as Dictionary<string,object>;
										points[ p ] = new Vector3( float.Parse( point[ "x0" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y0" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										points[ p + 1 ] = new Vector3( float.Parse( point[ "x1" ].ToString(), CultureInfo.InvariantCulture ), float.Parse( point[ "y1" ].ToString(), CultureInfo.InvariantCulture ), 0 );
										colors[ p ] = colors[ p + 1 ] = referenceColor;
										j++;
										p += 2;
									}
								}

								meshChart.SetMixedLine( points, colors );
							}
							break;
						}

						// Rebuilds the mesh from the new data, then relays out the widget so the
						// new range and sizes take effect.
						meshChart.Update();
						Update();
					}
				}
				else
				{
					SetChartsCount( 1 );
					backgroundColor = Color.clear;
					meshChart.Clear();
					meshChart.Update();
					Update();
				}
			}
			else
			{
				SetChartsCount( 1 );
				backgroundColor = Color.clear;
				meshChart.Clear();
				meshChart.Update();
				Update();

			}
		}
		catch ( Exception e )
		{
			// The exception is logged before the widget is reset to one empty chart.
			syvelin.Console.WriteLine( e );

			SetChartsCount( 1 );
			backgroundColor = Color.clear;
			meshChart.Clear();
			meshChart.Update();
			Update();
		}
	}

}
