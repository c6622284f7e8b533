
public interface syvelinIGui3dEveIconsViewerProController : syvelinIGui3dBaseController
{
    void showId();

    bool isInIdView { get; set; }

    syvelinGui3dEveIconsViewerProEvent onIconSelected { get; set; }
}
