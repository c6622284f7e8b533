using UnityEngine;

public interface syvelinIGui3dEveRGBProController : syvelinIGui3dBaseController
{
	Color color { get; }
	float hue {get;}
	float saturation {get;}
	float brightness {get;}
	
	void SetColor( Color color );
	
	void SetHSB(float h, float s, float b);
	
	void SetPresetColor(int id, Color color);
	syvelinIGui3dEveButtonPresetProController GetPresetButton(int id );
	
	
	syvelinGui3dEveColorProEvent onColorChangeCallback { get; set; }
	syvelinGui3dEveColorProPresetEvent onColorPresetChangeCallback { get; set; }
	syvelinGui3dEveColorProPresetEvent onColorPresetClickCallback { get; set; }
	syvelinGui3dEveColorUpEvent onMouseUpCallback { get; set; }

	void SetBrightness(float value);

	bool withBrightness{ get; set; }
};
