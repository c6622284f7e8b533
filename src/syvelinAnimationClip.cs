/*
 * Runs time-based tweens as coroutines. syvelinAnimationClip holds the settings and callbacks, and
 * each MonoBehaviour below owns one clip, hands itself to it in Awake, and supplies the co_clip
 * coroutine that the clip starts by name. A run calls onStartCallback, waits any delay, then each
 * frame advances delta by deltaTime / duration, eases it and calls onUpdateCallback, and finally
 * calls onEndCallback and destroys its own component. The empty variant only drives callbacks; the
 * others also lerp the position, rotation, local scale or transparency of the item held in
 * userData from start to end.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This is a plain object, not a component. onAwake must hand it the MonoBehaviour that defines
/// co_clip before Start, Stop, Destroy or gameObject are used, or those throw
/// NullReferenceException.
/// </summary>
public class syvelinAnimationClip : syvelinIAnimationClip{

	private MonoBehaviour _behaviour;
	
	public syvelinOnAnimationClipCallback onStartCallback{
		set{ m_onStartCallback = value; }
		get{ return m_onStartCallback; }
	}
	public syvelinOnAnimationClipCallback onUpdateCallback{
		set{ m_onUpdateCallback = value; }
		get{ return m_onUpdateCallback; }
	}
	public syvelinOnAnimationClipCallback onEndCallback{
		set{ m_onEndCallback = value; }
		get{ return m_onEndCallback; }
	}
	public syvelinAnimatorEase.EType easeType{
		set{ m_eType = value; }
		get{ return m_eType; }
	}
	public float duration{
		set{ m_duration = value; }
		get{ return m_duration; }
	}
	/// <summary>
	/// delta holds the raw progress written by the coroutine, counting up from 0. It can end
	/// slightly above 1, because the loop stops only after delta passes 1.
	/// </summary>
	public float delta{
		set{ m_delta = value; }
		get{ return m_delta; }
	}
	/// <summary>
	/// start and end are boxed values whose type must match the clip component: Vector3 for
	/// position and scale, Quaternion for rotation, float for transparency. The default is a boxed
	/// int 0, which none of those unboxing casts accept.
	/// </summary>
	public object start{
		set{ m_start = value; }
		get{ return m_start; }
	}
	public object end{
		set{ m_end = value; }
		get{ return m_end; }
	}
	public bool isRunning{
		get{ return m_isRunning; }
	}
	public GameObject gameObject{
		get{ return _behaviour.gameObject; }
	}
	public object userData {
		set{ m_userData = value; }
		get{ return m_userData; }
	}
	
	private syvelinOnAnimationClipCallback m_onStartCallback;
	private syvelinOnAnimationClipCallback m_onUpdateCallback;
	private syvelinOnAnimationClipCallback m_onEndCallback;	
	/// <summary>
	/// The coroutine divides by this value. A duration of 0 makes the first step positive infinity
	/// when deltaTime is above 0, so the run ends after one update.
	/// </summary>
	private float m_duration = 1f;
	private syvelinAnimatorEase.EType m_eType;
	private float m_delta;
	private object m_start = 0;
	private object m_end = 0;
	private bool m_isRunning;
	private object m_userData;	
	
	public void Start(float delay = 0f){		
		// The string overload looks up a method named co_clip on the behaviour and passes delay as
		// its argument. The coroutine runs up to its first yield before this call returns, so
		// onStartCallback, and with no delay the first update, fire inside Start.
		_behaviour.StartCoroutine ("co_clip",delay);
		m_isRunning = true;
	}
	
	public void Stop () {
		// Stopping by name ends co_clip runs started through the string overload; onEndCallback is
		// not called and the component stays.
		_behaviour.StopCoroutine ("co_clip");
		m_isRunning = false;
	}

	public void Destroy(){
		Stop ();
		// This destroys only the component, not its GameObject.
		GameObject.Destroy( _behaviour );
	}
	
	public void onAwake(MonoBehaviour behaviour){
		_behaviour = behaviour;
	}
}

public class syvelinAnimationClipEmpty : MonoBehaviour{
	public syvelinIAnimationClip syvelinAnimationClip{
		get{ return m_clip; }
	}
	/// <summary>
	/// The clip is created in the field initialiser, so it exists when Awake hands it this
	/// component.
	/// </summary>
	private syvelinAnimationClip m_clip = new syvelinAnimationClip();
	void Awake(){
		m_clip.onAwake (this);
	}
	IEnumerator co_clip(float delay){
		//	Start		
		if(m_clip.onStartCallback != null ){
			m_clip.onStartCallback( m_clip, 0f );
		}
		if ( delay > 0f ){
			yield return new WaitForSeconds(delay);
		}
		//	Update
		m_clip.delta = 0f;
		// Trace with duration 0.5 and a steady deltaTime of 0.02: delta grows by 0.04 per frame,
		// and the update that pushes it past 1 is the last, so the ease can get a value a little
		// over 1.
		while(m_clip.delta <= 1f){
			m_clip.delta += Time.deltaTime / m_clip.duration;
			if(m_clip.onUpdateCallback != null ){
				m_clip.onUpdateCallback( m_clip, syvelinAnimatorEase.GetEaseDelta( m_clip.easeType, 0f,1f,m_clip.delta ) );
			}
			yield return null;
		}		
		if(m_clip.onEndCallback != null ){
			m_clip.onEndCallback( m_clip, 1f );
		}
		// Removing the component after the end callback means each component plays its clip once.
		GameObject.Destroy( this );
	}
}
public class syvelinAnimationClipPosition : MonoBehaviour{
	public syvelinIAnimationClip syvelinAnimationClip{
		get{ return m_clip; }
	}
	private syvelinAnimationClip m_clip = new syvelinAnimationClip();
	void Awake(){
		m_clip.onAwake (this);
	}
	IEnumerator co_clip(float delay){
		// userData must be a syvelinIGui3dItem; anything else throws here, before any callback
		// runs.
		syvelinIGui3dItem gui3dItem = (syvelinIGui3dItem)m_clip.userData;
		Vector3 start = (Vector3)m_clip.start;
		Vector3 end = (Vector3)m_clip.end;
		// The target jumps to start before the delay, so it holds that pose while waiting.
		gui3dItem.transform.position = start;
		
		//	Start
		if(m_clip.onStartCallback != null ){
			m_clip.onStartCallback( m_clip, 0f );
		}
		if ( delay > 0f ){
			yield return new WaitForSeconds(delay);
		}
		
		//	Update
		m_clip.delta = 0f;
		while(m_clip.delta <= 1f){
			m_clip.delta += Time.deltaTime / m_clip.duration;
			float delta = syvelinAnimatorEase.GetEaseDelta( m_clip.easeType, 0f,1f,m_clip.delta );
			// Vector3.Lerp clamps its factor to 0..1, so an eased value past 1 still leaves the
			// position at end.
			gui3dItem.transform.position = Vector3.Lerp( start, end, delta );
			if(m_clip.onUpdateCallback != null ){
				m_clip.onUpdateCallback( m_clip, delta );
			}
			yield return null;
		}		
		
		//	End
		gui3dItem.transform.position = end;
		if(m_clip.onEndCallback != null ){
			m_clip.onEndCallback( m_clip, 1f );
		}
		GameObject.Destroy( this );
	}
}
public class syvelinAnimationClipRotation : MonoBehaviour{
	public syvelinIAnimationClip syvelinAnimationClip{
		get{ return m_clip; }
	}
	private syvelinAnimationClip m_clip = new syvelinAnimationClip();
	void Awake(){
		m_clip.onAwake (this);
	}
	IEnumerator co_clip(float delay){
		syvelinIGui3dItem gui3dItem = (syvelinIGui3dItem)m_clip.userData;
		Quaternion start = (Quaternion)m_clip.start;
		Quaternion end = (Quaternion)m_clip.end;
		gui3dItem.transform.rotation = start;
		
		//	Start
		if(m_clip.onStartCallback != null ){
			m_clip.onStartCallback( m_clip, 0f );
		}
		if ( delay > 0f ){
			yield return new WaitForSeconds(delay);
		}
		
		//	Update
		m_clip.delta = 0f;
		while(m_clip.delta <= 1f){
			m_clip.delta += Time.deltaTime / m_clip.duration;
			float delta = syvelinAnimatorEase.GetEaseDelta( m_clip.easeType, 0f,1f,m_clip.delta );
			// Quaternion.Lerp also clamps its factor and normalises the result; rotation here is
			// in world space.
			gui3dItem.transform.rotation = Quaternion.Lerp( start, end, delta );
			if(m_clip.onUpdateCallback != null ){
				m_clip.onUpdateCallback( m_clip, delta );
			}
			yield return null;
		}		
		
		//	End
		gui3dItem.transform.rotation = end;
		if(m_clip.onEndCallback != null ){
			m_clip.onEndCallback( m_clip, 1f );
		}
		GameObject.Destroy( this );
	}
}
public class syvelinAnimationClipScale : MonoBehaviour{
	public syvelinIAnimationClip syvelinAnimationClip{
		get{ return m_clip; }
	}
	private syvelinAnimationClip m_clip = new syvelinAnimationClip();
	void Awake(){
		m_clip.onAwake (this);
	}
	IEnumerator co_clip(float delay){
		syvelinIGui3dItem gui3dItem = (syvelinIGui3dItem)m_clip.userData;
		Vector3 start = (Vector3)m_clip.start;
		Vector3 end = (Vector3)m_clip.end;
		// Scale uses localScale, relative to the parent, while position and rotation above use
		// world space.
		gui3dItem.transform.localScale = start;
		
		//	Start
		if(m_clip.onStartCallback != null ){
			m_clip.onStartCallback( m_clip, 0f );
		}
		if ( delay > 0f ){
			yield return new WaitForSeconds(delay);
		}
		
		//	Update
		m_clip.delta = 0f;
		while(m_clip.delta <= 1f){
			m_clip.delta += Time.deltaTime / m_clip.duration;
			float delta = syvelinAnimatorEase.GetEaseDelta( m_clip.easeType, 0f,1f,m_clip.delta );
			gui3dItem.transform.localScale = Vector3.Lerp( start, end, delta );
			if(m_clip.onUpdateCallback != null ){
				m_clip.onUpdateCallback( m_clip, delta );
			}
			yield return null;
		}		
		
		//	End
		gui3dItem.transform.localScale = end;
		if(m_clip.onEndCallback != null ){
			m_clip.onEndCallback( m_clip, 1f );
		}
		GameObject.Destroy( this );
	}
}
public class syvelinAnimationClipTransparency : MonoBehaviour{
	public syvelinIAnimationClip syvelinAnimationClip{
		get{ return m_clip; }
	}
	private syvelinAnimationClip m_clip = new syvelinAnimationClip();
	void Awake(){
		m_clip.onAwake (this);
	}
	IEnumerator co_clip(float delay){
		syvelinIGui3dItem gui3dItem = (syvelinIGui3dItem)m_clip.userData;
		// Unboxing needs boxed floats: a value stored as 0 instead of 0f throws
		// InvalidCastException.
		float start = (float)m_clip.start;
		float end = (float)m_clip.end;
		gui3dItem.transparency = start;
		
		//	Start
		if(m_clip.onStartCallback != null ){
			m_clip.onStartCallback( m_clip, 0f );
		}
		if ( delay > 0f ){
			yield return new WaitForSeconds(delay);
		}
		
		//	Update
		m_clip.delta = 0f;
		while(m_clip.delta <= 1f){
			m_clip.delta += Time.deltaTime / m_clip.duration;
			float delta = syvelinAnimatorEase.GetEaseDelta( m_clip.easeType, 0f,1f,m_clip.delta );
			// Mathf.Lerp clamps as well; with start 0, end 1 and an eased value of 0.25,
			// transparency becomes 0.25.
			gui3dItem.transparency = Mathf.Lerp( start, end, delta );
			if(m_clip.onUpdateCallback != null ){
				m_clip.onUpdateCallback( m_clip, delta );
			}
			yield return null;
		}		
		
		//	End
		gui3dItem.transparency = end;
		if(m_clip.onEndCallback != null ){
			m_clip.onEndCallback( m_clip, 1f );
		}
		GameObject.Destroy( this );
	}
}
