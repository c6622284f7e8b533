/*
 * Playback controls that only set the playing and paused flags. Pause clears playing and Resume
 * restores it, while Stop clears both and then calls Update directly.
 */
using ArabicSupport;

using UnityEngine;

using syvelin.Eden;
using syvelin.Unity;

using static syvelin.Eden.SceneGraph;


namespace syvelin.Unity {
    /// <summary>
    /// syvelin animator.
    /// </summary>
    public partial class syvelinAnimator : MonoBehaviour {

        public void Play() {
            m_bPlaying = true;
        }
        public void Pause() {
            m_bPaused = true;
            m_bPlaying = false;
        }
        public void Resume() {
            m_bPaused = false;
            m_bPlaying = true;
        }
        public void Stop() {
            m_bPlaying = false;
            m_bPaused = false;
            Update();
        }
    }
}
