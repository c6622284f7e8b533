public delegate void syvelinLogin2ItemOnLoginCallback(syvelinIGui3dLogin2ItemController sender);

public interface syvelinIGui3dLogin2ItemController : syvelinIGui3dBaseController
{
}
