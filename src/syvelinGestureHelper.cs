/*
 * Classifies a pointer swipe as up, down, left or right. ParseBegin starts sampling pointer
 * positions projected onto the camera's near plane. ParseMove appends a sample once the pointer
 * has left a pixel tolerance around its start. If enough movement was recorded, ParseEnd
 * classifies the vector from the first to the last sample, reports it through onGestureCallback
 * and empties the sample lists. Invalidate suppresses the report for the current gesture.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGestureCallbacks
{
	public enum EGesture
	{
		Unknown = 0,
		Up,
		Down,
		Right,
		Left,
	}
	public delegate void syvelinGestureOnGestureCallback( syvelinGestureCallbacks sender, EGesture eGesture );
	
	syvelinGestureOnGestureCallback m_onGestureCallback = null;
	Camera m_oCamera = null;
	Vector3 m_v3Direction = Vector3.zero;
	float m_fAngleTolerance = 45f;
	float m_gestureDuration = 0f;
	bool m_bInvalidate = false;
	
	syvelinPixelTolerance m_pixelTolerance = new syvelinPixelTolerance();
	List<Vector3> m_aPositions = new List<Vector3>();
	List<Vector3> m_aDirections = new List<Vector3>();
	List<Quaternion> m_aRotation = new List<Quaternion>();
	List<int> m_aIndices = new List<int>();
	
	public syvelinGestureOnGestureCallback onGestureCallback   	{ get { return m_onGestureCallback; } set { m_onGestureCallback = value; } }
	public Vector3 direction								{ get { return m_v3Direction; } }
	public float angleTolerance								{ get { return m_fAngleTolerance; } set { m_fAngleTolerance = value; } }
	public float duration									{ get { return m_gestureDuration; } }
	public void Invalidate()								{ m_bInvalidate = true; }
	
	void compute_gesture()
	{
		EGesture eGesture = EGesture.Unknown; 
		
		// Only the first and last samples decide the result; intermediate samples do not change
		// it.
		m_v3Direction = m_aPositions[m_aPositions.Count - 1] - m_aPositions[0];
		Vector3 v3Dir = m_v3Direction.normalized;

		Vector3 left = new Vector3( -Mathf.PI*0.25f, Mathf.PI*0.25f, 0 );
		Vector3 down = new Vector3( -Mathf.PI*0.25f, -Mathf.PI*0.25f, 0 );
		// Projecting onto two diagonals and taking Atan2 splits directions into four 90-degree
		// sectors centered on the world x and y axes: (1,0,0) gives Atan2 -3π/4, so el=π/4 and
		// Right; (0,1,0) gives 3π/4, so el=7π/4 and Up.
		float pl = Vector3.Dot( left, v3Dir );
		float pd = Vector3.Dot( down, v3Dir );
		float el = Mathf.PI + Mathf.Atan2( pl, pd );
		if( el >= 0.0f && el < Mathf.PI * 0.5f ) { eGesture = EGesture.Right; }
		else if( el >= Mathf.PI*0.5f && el < Mathf.PI ) { eGesture = EGesture.Down; }
		else if( el >= Mathf.PI && el < Mathf.PI*1.5f ) { eGesture = EGesture.Left; }
		else if( el >= Mathf.PI*1.5f && el < Mathf.PI*2 ) { eGesture = EGesture.Up; }
				
		if( m_onGestureCallback != null )
		{
			if( m_bInvalidate == false )
			{
				m_onGestureCallback.Invoke( this, eGesture );
			}
		}
	}
	
	public void ParseBegin( syvelinSelectionManager.SelectionData oData )
	{
		m_bInvalidate = false;
		m_gestureDuration = 0f;
		m_oCamera = oData.camera;
		m_v3Direction = Vector3.zero;
		Vector3 v3 = m_oCamera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane ) );
		m_aPositions.Add( v3 );
		m_aDirections.Add( Vector3.zero );
		m_aRotation.Add( Quaternion.identity );
		m_pixelTolerance.Init( syvelinHIDManager.position );
	}
	public void ParseMove( syvelinSelectionManager.SelectionData oData )
	{
		m_pixelTolerance.Update( syvelinHIDManager.position );
		// Until the pointer leaves the tolerance, no sample is recorded and the duration stays
		// zero.
		if( m_pixelTolerance.toleranceExit == 0 )
		{
			m_gestureDuration = 0f;
			return;
		}
		m_gestureDuration += Time.deltaTime;
		
		Vector3 v3Position = m_oCamera.ScreenToWorldPoint( new Vector3( syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane ) );
		Vector3 v3PreviousPosition = m_aPositions[m_aPositions.Count - 1];
		Vector3 v3Direction = v3Position - v3PreviousPosition;
		// Encodes the step direction as a rotation about the camera's view axis, so comparing
		// consecutive rotations measures how sharply the path turns.
		Quaternion q = Quaternion.LookRotation( m_oCamera.transform.forward, v3Direction );
		if( m_aRotation.Count > 0 )
		{
			Quaternion d0 = m_aRotation[m_aRotation.Count - 1];
			float fAngle = Quaternion.Angle( d0, q );
			if( fAngle >= m_fAngleTolerance && m_aRotation.Count >= 2 )
			{
				// Records the index of a sample where the path turned by at least angleTolerance
				// degrees.
				m_aIndices.Add( m_aRotation.Count - 2 );
			}
		}
		
		m_aPositions.Add( v3Position );
		m_aDirections.Add( v3Direction );
		m_aRotation.Add( q );
	}
	public void ParseEnd( syvelinSelectionManager.SelectionData oData )
	{
		if( m_pixelTolerance.toleranceExit == 0 )
		{
			m_aPositions.Clear();
			m_aDirections.Clear();
			m_aRotation.Clear();
			m_aIndices.Clear();
			return;
		}
		// A single sample gives no direction, so no gesture is reported and the lists are left as
		// they are.
		if( m_aPositions.Count < 2 )
		{
			return;
		}
		
		// Drops the zero placeholder added by ParseBegin and repeats the last entry, so directions
		// and rotations stay the same length as positions.
		m_aDirections.RemoveAt( 0 );
		m_aDirections.Add( m_aDirections[m_aDirections.Count-1] );
		m_aRotation.RemoveAt( 0 );
		m_aRotation.Add( m_aRotation[m_aRotation.Count-1] );
		
		compute_gesture();
		
		m_aPositions.Clear();
		m_aDirections.Clear();
		m_aRotation.Clear();
		m_aIndices.Clear();
	}
}
