public delegate void syvelinLogin2ItemOnLoginCallback(syvelinIGui3dLogin2ItemController sender);

public interface syvelinIGui3dLogin2ItemController : syvelinIGui3dBaseController
{
	void ExitFromEditMode();
	syvelinIGui3dButtonController editItem { get; }
	syvelinIGui3dButtonController favoriteItem { get; }
	syvelinIGui3dLogin2Controller loginItem { get; set; }
	syvelinLogin2ItemOnLoginCallback onLoginCallback { get; set; }
	syvelinLogin2ItemProperties properties { get; set; }
	syvelinIGui3dButtonController slideItem { get; }
}
