public interface syvelinIGui3dTunerController : syvelinIGui3dBaseController
{
	syvelinIGui3dButtonController add { get; }
	float max { get; set; }
	float min { get; set; }
	float step { get; set; }
	syvelinIGui3dButtonController sub { get; }
	string suffix { get; set; }
	syvelinIGui3dSliderController tuner { get; }
	float value { get; set; }
}
