using UnityEngine;

public class syvelinGui3dEveWebPageProController : syvelinIGui3dEveWebPageProController, syvelinIGui3dBaseController
{
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private float _zHeight;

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
		get { return _zHeight; }
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		GameObject oObj = behaviour.gameObject;

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
		_baseItem.mesh.texture = null;

		Vector3 oZFix = new Vector3(0, 0, -0.001f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = oZFix;

		_zHeight = oZFix.z;
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	public void Update()
	{
		update_presentation();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency;
	}

	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		_baseItem.mesh.Update();
	}
}
