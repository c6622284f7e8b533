using UnityEngine;

public interface syvelinIGui3dEveWebPageProController : syvelinIGui3dBaseController
{
}
