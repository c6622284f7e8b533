/*
 * Counts Time.deltaTime up to duration once started; Update must be called each frame, and
 * GetNormalizedTime reports progress from 0 to 1.
 */
using UnityEngine;

public class syvelinStateMachineTimer
{
	public syvelinStateMachineTimer() { Stop(); }

	//**************************************
	public bool isActive 
	{ get { return (_state != 0); } }

	//**************************************
	public float duration
	{
		get { return _duration; }
		set { _duration = value; }
	}

	//**************************************
	public float GetNormalizedTime()
	{
		return _time / _duration;
	}

	//**************************************
	public void Start()
	{
		// A restart always begins from zero, whatever the previous progress.
		Stop();

		_time = 0.0f;
		_state = 0x1;
	}

	//**************************************
	public void Stop()
	{
		_state = 0;
	}

	//**************************************
	public bool Update()
	{
		if (_state == 0) return false;

		_time += Time.deltaTime;
		// Time is clamped to duration and the timer stops, yet this call still returns true, so
		// the final frame sees a normalized time of exactly 1.
		if (_time >= _duration)
		{
			_time = _duration;
			Stop();
		}
		
		return true;
	}

	int _state;
	float _duration;
	float _time;
}
