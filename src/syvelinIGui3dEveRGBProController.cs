/*
 * Declares a colour picker contract. The colour can be set as a Color or as hue, saturation and
 * brightness, and is read back in both forms. Preset slots are addressed by an int id through
 * SetPresetColor and GetPresetButton. Delegates report colour changes, preset changes and clicks,
 * and pointer release.
 */
using UnityEngine;

public delegate void syvelinGui3dEveColorProEvent(syvelinIGui3dEveRGBProController sender, Color color);
public delegate void syvelinGui3dEveColorProPresetEvent(syvelinIGui3dEveRGBProController sender, int id, Color color);
public delegate void syvelinGui3dEveColorUpEvent(syvelinIGui3dEveRGBProController sender, Color color);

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
