using ArabicSupport;
using UnityEngine;

using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClientEve;

namespace syvelin.Unity {
    /// <summary>
    /// Camera tween callback.
    /// </summary>
    public delegate void syvelinOnCameraTweenCallback(IGui3dCameraController sender);

    /// <summary>
    /// i gui3d camera controller.
    /// </summary>
    public interface IGui3dCameraController {
        /// <summary>
        /// Occurs when a tween starts.
        /// </summary>
        event syvelinOnCameraTweenCallback onStartedTween;
        /// <summary>
        /// Occurs when a tween stops.
        /// </summary>
        event syvelinOnCameraTweenCallback onStopedTween;
        /// <summary>
        /// Raises the on added target event.
        /// </summary>
        void onAddedTarget(Base node);
        /// <summary>
        /// Raises the on reset target event.
        /// </summary>
        void onResetTargets();
        /// <summary>
        /// Add a callback To be called when a tween starts
        /// </summary>
        /// <param name="syvelinOnObjectCallback">
        /// <see cref="syvelinOnObjectCallback"/>
        /// </param>
        void AddListenerOnStartedTween(syvelinOnObjectCallback OnStartedTweenCallback);
        /// <summary>
        /// Removes callback
        /// </summary>
        /// <param name="syvelinOnObjectCallback">
        /// <see cref="syvelinOnObjectCallback"/>
        /// </param>
        void RemoveListenerOnStartedTween(syvelinOnObjectCallback OnStartedTweenCallback);
        /// <summary>
        /// Add a callback To be called when a tween stops
        /// </summary>
        /// <param name="syvelinOnObjectCallback">
        /// <see cref="syvelinOnObjectCallback"/>
        /// </param>
        void AddListenerOnStopedTween(syvelinOnObjectCallback OnStopedTweenCallback);
        /// <summary>
        /// Removes callback
        /// </summary>
        /// <param name="syvelinOnObjectCallback">
        /// <see cref="syvelinOnObjectCallback"/>
        /// </param>
        void RemoveListenerOnStopedTween(syvelinOnObjectCallback OnStopedTweenCallback);
    }
}
