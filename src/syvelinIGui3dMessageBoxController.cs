public interface syvelinIGui3dMessageBoxController : syvelinIGui3dBaseController
{
    syvelinIGui3dButtonController buttonLeft { get; }
    syvelinIGui3dButtonController buttonCenter { get; }
    syvelinIGui3dButtonController buttonRight { get; }
    int enableButtonsMask { get; set; }
    int selectedButton { get; set; }
    syvelinMessageBoxOnButtonCallback onButtonCallback { get; set; }
}
