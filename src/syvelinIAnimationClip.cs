using UnityEngine;

public interface syvelinIAnimationClip
{
	void Destroy();
	float duration { get; set; }
	syvelinAnimatorEase.EType easeType { get; set; }
	object end { get; set; }
	syvelinOnAnimationClipCallback onEndCallback { get; set; }
	syvelinOnAnimationClipCallback onStartCallback { get; set; }
	syvelinOnAnimationClipCallback onUpdateCallback { get; set; }
	object start { get; set; }
	void Start(float delay = 0f);
	void Stop();
	object userData { get; set; }
}
