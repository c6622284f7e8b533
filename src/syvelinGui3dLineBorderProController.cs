/*
 * Draws a rounded line rectangle over a 3D GUI item that also carries an optional caption. onAwake
 * makes the host's own mesh empty and non-interactive, then adds a caption and a line chart as
 * children. update_presentation runs on every Update and on screen or size changes. It regenerates
 * the rectangle's points from the current size, radius, steps and corner mask and loads them into
 * the chart.
 */
using UnityEngine;

public class syvelinGui3dLineBorderProController : syvelinIGui3dLineBorderProController, syvelinIGui3dBaseController
{
	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}
	/// <summary>
	/// Fixed at 0, even though the caption and the lines sit at z -0.001.
	/// </summary>
	public float zHeight
	{
		get
		{
			return 0.0F;
		}
	}
	/// <summary>
	/// radius, steps and cornersMask are only stored; the outline is rebuilt with them on the next
	/// update_presentation.
	/// </summary>
	public float radius
	{
		get
		{
			return _radius;
		}
		set
		{
			_radius = value;
		}
	}
	public int steps
	{
		get
		{
			return _steps;
		}
		set
		{
			_steps = value;
		}
	}
	public int cornersMask
	{
		get
		{
			return _cornersMask;
		}
		set
		{
			_cornersMask = value;
		}
	}
	public void Update()
	{
		update_presentation();
	}
	public Color32 lineColor
	{
		get
		{
			return _lines.color;
		}
		// Unlike the shape settings, a colour change is pushed to the chart at once through its
		// Update.
		set
		{
			_lines.color = value;
			_lines.Update();
		}
	}
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour		= behaviour;
		GameObject oObj	= _behaviour.gameObject;
		int iLayer		= 0;
		Vector3 vTmp	= new Vector3(0F, 0F, -0.001F);
		_baseItem		= new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, iLayer);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;
		_baseItem.mesh.isEmpty				= true;
		_baseItem.isInteractive				= false;
		_textItem						= new syvelinGui3dMeshText(iLayer);
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= string.Empty;
		_textItem.anchor				= TextAnchor.MiddleCenter;
		_textItem.color					= syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent			= oObj.transform;
		_textItem.gameObject.transform.localPosition	= vTmp;
		_lines = new syvelinGui3dMeshChart(iLayer);
		_lines.Init();
		_lines.gameObject.name						= "_lines";
		_lines.gameObject.transform.parent			= oObj.transform;
		_lines.gameObject.transform.localPosition	= vTmp;
		// The chart is turned 90 degrees about z after being placed, so the generated rectangle
		// points are drawn in this rotated frame.
		_lines.gameObject.transform.Rotate(0.0F, 0.0F, 90.0F);
		_lines.eType	= EChartType.Line;
		_lines.color	= syvelinGui3dSystem.skin.lineColor;
	}
	public void onDestroy()
	{
		_lines.Term();
		_textItem.Term();
		_baseItem.Term();
	}
	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject	mylines	= _lines.gameObject;
		int			layer	= oObj.layer;
		_textItem.gameObject.layer	= layer;
		mylines.layer				= layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		_lines.transparency = _textItem.transparency = transparency;
	}
	void update_presentation()
	{
		Vector3 vSize			= _baseItem.size;
		_textItem.containerSize	= vSize;
		_textItem.Update();
		// The point and colour arrays are replaced on every pass, built from the item's current
		// width and height.
		syvelin.Unity.MeshFactory.CreateLineRectangle(vSize.x, vSize.y, _radius, _steps, _cornersMask, out _linesPoints, out _linesColors);
		_lines.SetLine(_linesPoints, _linesColors);
		_lines.Update();
	}
	MonoBehaviour			_behaviour;
	syvelinGui3dItem			_baseItem;
	syvelinGui3dMeshText		_textItem;
	syvelinGui3dMeshChart		_lines;
	Vector3[]				_linesPoints;
	Color[]					_linesColors;
	float					_radius		= 0.03F;
	int						_steps		= 4;
	int						_cornersMask= 15;
}
