using UnityEngine;

public delegate void syvelinGui3dSliderProEvent(syvelinIGui3dSliderProController sender);

public interface syvelinIGui3dSliderProController : syvelinIGui3dBaseController
{
	void SetPosition(float position);
	void SetValue(float value);
	Color filledAreaColor { get; set; }
	syvelinIGui3dButtonProController handler { get; }
	float max { get; set; }
	float min { get; set; }
	syvelinGui3dSliderProEvent onChangeCallback { get; set; }
	float position { get; }
	float step { get; set; }
	float value { get; }
}
