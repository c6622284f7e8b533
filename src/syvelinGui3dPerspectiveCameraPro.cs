/*
 * MonoBehaviour shell that hands itself to a perspective camera controller on Awake and forwards
 * OnDestroy. It also hosts the two coroutines that controller starts by name with
 * StartCoroutine(string), so they must keep these names and stay on this class. co_release_orbit
 * keeps spinning the camera after a drag until the controller calls StopAllCoroutines, and
 * co_reset_pose moves the camera and its point of interest back to the stored reset pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------------------
public class syvelinGui3dPerspectiveCameraPro : MonoBehaviour 
{
		#region Fields (1) 

		private syvelinGui3dPerspectiveCameraProController _controller = new syvelinGui3dPerspectiveCameraProController();

		#endregion Fields 

		#region Properties (1) 

		public syvelinIGui3dPerspectiveCameraProController syvelinController
		{
			get { return _controller; }
		}

		#endregion Properties 

		#region Methods (5) 

        private void Awake()
        {
			useGUILayout = false;
			_controller.onAwake(this);
		}

        private void OnDestroy()
        {
			_controller.onDestroy();
		}

        private IEnumerator co_release_orbit( Vector2 lastDeltaOrbit )
        {
			var magnitude = lastDeltaOrbit.magnitude;
			// The orbit delta is capped at length 20, so (30,40) becomes (12,16).
			if( magnitude > 20.0f ) 
			{
				lastDeltaOrbit = lastDeltaOrbit.normalized * 20f;
			}

			while( true )
			{
				// Yaw turns about world up and pitch about the camera's own right axis, both
				// around the manipulator's interest point, at half the delta in degrees per frame.
				_controller.camera.transform.RotateAround( _controller.manipulatorCallbacks.interest, Vector3.up, lastDeltaOrbit.x * 0.5f );
				_controller.camera.transform.RotateAround( _controller.manipulatorCallbacks.interest, _controller.camera.transform.right, lastDeltaOrbit.y * 0.5f );
				// The delta decays by 1% per frame. A capped length of 20 falls to about 7.3 after
				// 100 frames, but it never reaches zero, so the loop ends only when the coroutine
				// is stopped.
				lastDeltaOrbit *= 0.99f;
				yield return null;
			}
		}
		
        private IEnumerator co_reset_pose()
        {
			var duration = 2.0f;
			var currentTime = 0.0f;
			
			while( currentTime < duration )
			{
				var delta = currentTime / duration;
				// Each step slerps from the current pose, not the start pose. With delta rising
				// from 0 toward 1, the motion eases in and nears the target as the loop ends.
				_controller.camera.transform.position = Vector3.Slerp( _controller.camera.transform.position, _controller.manipulatorCallbacks.resetPosePosition, delta ); 
				_controller.camera.transform.rotation = Quaternion.Slerp( _controller.camera.transform.rotation, _controller.manipulatorCallbacks.resetPoseRotation, delta );
				_controller.manipulatorCallbacks.interest = Vector3.Slerp( _controller.manipulatorCallbacks.interest, _controller.manipulatorCallbacks.resetInterestPosePosition, delta );
				// Time advances at twice real time, so the loop against duration 2 finishes after
				// about one second.
				currentTime += (Time.deltaTime * duration);
				yield return null;
			}

			yield return null;
		}

		#endregion Methods 
}
