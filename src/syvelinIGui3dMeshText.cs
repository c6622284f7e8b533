using UnityEngine;

public interface syvelinIGui3dMeshText
{
	TextAnchor anchor { get; set; }
	Color color { get; set; }
	Color colorPlaceholder { get; set; }
	Vector3 containerSize { get; set; }
	bool editable { get; set; }
	syvelinGui3dMeshText.EOverFlow eOverflow { get; set; }
	float fontResolution { get; set; }
	float fontSize { get; set; }
	FontStyle fontStyle { get; set; }
	float lineSpacing { get; set; }
	Vector3 offset { get; set; }
	bool overflow { get; set; }
	bool password { get; set; }
	string text { get; set; }
	Bounds textBounds { get; }
	string textPlaceholder { get; set; }
	Transform transform { get; }
	void Update();
	syvelinGui3dMeshTextGraphicState GetGraphicState(int id);
	Vector3 MeasureText(string text);
	void SaveCurrentGraphicStateAs(int id);
	void SetGraphicState(int id);
	TextAlignment alignment { get; set; }
	GameObject gameObject { get; }
	bool richText { get; set; }
	float transparency { get; set; }
}

public delegate void syvelinGui3dMeshTextOnGraphicStateSavedCallback(syvelinIGui3dMeshText sender, int id);
