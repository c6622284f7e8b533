using System.Collections.Generic;

public delegate void syvelinGui3dWindowProResizeEvent(syvelinIGui3dWindowProController sender, List<syvelinIGui3dItem> items);

public interface syvelinIGui3dWindowProController : syvelinIGui3dBaseController
{
}
