/*
 * Eases an offset on each axis from a start amplitude down to zero. Start sets the amplitude and
 * turns on each axis whose amplitude and time are both nonzero, so time must be set first. Each
 * Update advances the active axes by Time.deltaTime and exposes the result in deltaPosition. Axes
 * switch off on their own, and isActive turns false once all of them have finished.
 */
using UnityEngine;

public class syvelinMomentumScrolling 
{
	//**************************************
	public bool isActive
	{
		get { return (_state != 0); }
	}
	
	//**************************************
	public Vector3 time
	{
		get { return _time; }
		set { _time = value; }
	}
	
	//**************************************
	public Vector3 deltaPosition
	{
		get { return _deltaPosition; }
	}
	
	//**************************************
	public bool Update()
	{
		if (_state == 0) return false;

		// Bits 1, 2 and 4 mark x, y and z as active. The offset is the amplitude times
		// exp(-t/time): with time.x = 0.2, after 0.2 s amount is about 0.632 and deltaPosition.x
		// is about 0.368 of the amplitude. An axis ends once amount reaches 0.99, about 4.6 time
		// constants, and then snaps to 0.
		if ((_state & 0x1) == 0x1)
		{
			_delta.x += Time.deltaTime / _time.x;
			
			float amount = 1.0f - Mathf.Exp(-_delta.x);
			if (amount >= 0.99f)
			{
				amount = 1.0f;
				_state &= ~0x1;
			}
			
			_deltaPosition.x = Mathf.Lerp(_amplitude.x, 0, amount);
		}

		if ((_state & 0x2) == 0x2)
		{
			_delta.y += Time.deltaTime / _time.y;
			
			float amount = 1.0f - Mathf.Exp(-_delta.y);
			if (amount >= 0.99f)
			{
				amount = 1.0f;
				_state &= ~0x2;
			}
			
			_deltaPosition.y = Mathf.Lerp(_amplitude.y, 0, amount);
		}

		if ((_state & 0x4) == 0x4)
		{
			_delta.z += Time.deltaTime / _time.z;
			
			float amount = 1.0f - Mathf.Exp(-_delta.z);
			if (amount >= 0.99f)
			{
				amount = 1.0f;
				_state &= ~0x4;
			}
			
			_deltaPosition.z = Mathf.Lerp(_amplitude.z, 0, amount);
		}

		// Returns true on the frame the last axis finishes, and false from the next call on.
		return true;
	}
	
	//**************************************
	public void Stop(int axe)
	{
		switch (axe)
		{
		case 1:
			_state &= ~0x1;
			_amplitude.x = 0;
			_delta.x = 0;
			_deltaPosition.x = 0;
			break;
		
		case 2:
			_state &= ~0x2;
			_amplitude.y = 0;
			_delta.y = 0;
			_deltaPosition.y = 0;
			break;
			
		case 3:
			_state &= ~0x4;
			_amplitude.z = 0;
			_delta.z = 0;
			_deltaPosition.z = 0;
			break;
			
		default:
			_state = 0;
			_amplitude = Vector3.zero;
			_delta = Vector3.zero;
			_deltaPosition = Vector3.zero;
			break;
		}
	}
	
	//**************************************
	public void Start(Vector3 amplitude)
	{
		Stop(0);

		_amplitude = amplitude;

		if (_amplitude.x != 0 && _time.x != 0) _state |= 0x1;
		if (_amplitude.y != 0 && _time.y != 0) _state |= 0x2;
		if (_amplitude.z != 0 && _time.z != 0) _state |= 0x4;
	}

   int _state = 0;
   Vector3 _amplitude = Vector3.zero;
   Vector3 _time = Vector3.zero;
   Vector3 _delta = Vector3.zero;
   Vector3 _deltaPosition = Vector3.zero;
}
