using UnityEngine;

public interface syvelinIAnimatorPosition : syvelinIAnimatorBase
{
	float duration { get; set; }
	Transform transform { get; set; }
	void Start();
	void Stop();
	Vector3 end { get; set; }
	syvelinOnAnimatorEnd onEndCallback { get; set; }
	Vector3 start { get; set; }
}
