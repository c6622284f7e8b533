using UnityEngine;

public interface syvelinIAnimatorPosition : syvelinIAnimatorBase
{
	float duration { get; set; }
	Transform transform { get; set; }
}
