using UnityEngine;

public delegate void syvelinGui3dTabProChangeEvent(syvelinIGui3dTabProController sender, int[] ids, float[] positions, float[] scales, Quaternion[] rotations);
public delegate void syvelinGui3dTabProEvent(syvelinIGui3dTabProController sender);

public interface syvelinIGui3dTabProController : syvelinIGui3dBaseController
{
}
