public interface syvelinIGui3dTitleBarProController : syvelinIGui3dBaseController
{
	syvelinIGui3dButtonProController buttonLeft { get; }
	syvelinIGui3dButtonProController buttonRight { get; }
	string label { get; set; }
}
