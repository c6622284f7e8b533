using syvelin;

using UnityEngine;

public class syvelinAnimator : MonoBehaviour
{
    private syvelinAnimatorPosition m_animator = new syvelinAnimatorPosition();

    public syvelinIAnimatorPosition syvelinIAnimatorPosition { get { return m_animator; } }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The position animator is only advanced here, once per frame, so it stops whenever this
        // component is disabled.
        m_animator.Update();
    }
}
