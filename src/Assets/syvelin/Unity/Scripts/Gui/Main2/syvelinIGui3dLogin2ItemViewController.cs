public interface syvelinIGui3dLogin2ItemViewController : syvelinIGui3dBaseController
{
}
