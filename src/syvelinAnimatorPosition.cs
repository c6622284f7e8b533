    /*
     * Moves a Transform from start to end over duration seconds with an OutExpo ease, driven by
     * stepping an iterator by hand. Start creates the iterator and runs its first step at once.
     * The owner must then call Update every frame to advance it; when the iterator finishes,
     * Update fires the end callback and drops it. Stop drops the iterator without firing the end
     * callback.
     */
    using System.Collections;
    using syvelin;
    using UnityEngine;

    public class syvelinAnimatorPosition : syvelinIAnimatorPosition
    {
        private syvelinAnimatorEase.EType m_eType;
        private float m_duration = 1.0f;
        /// <summary>
        /// Must be assigned before Start, because the first iteration step writes its position
        /// immediately.
        /// </summary>
        private Transform m_t;
        /// <summary>
        /// Normalised progress, starting at 0. It can pass 1.0 on the final step.
        /// </summary>
        private float m_delta;
        private IEnumerator m_coroutine;

        private Vector3 _start = Vector3.zero;
        private Vector3 _end = Vector3.zero;

        private syvelinOnAnimatorStart _onStartCallback;
        private syvelinOnAnimatorUpdate _onUpdateCallback;
        private syvelinOnAnimatorEnd _onEndCallback;

        public syvelinOnAnimatorStart onStartCallback
        {
            get
            {
                return _onStartCallback;
            }

            set
            {
                _onStartCallback = value;
            }
        }

        public syvelinOnAnimatorUpdate onUpdateCallback
        {
            get
            {
                return _onUpdateCallback;
            }

            set
            {
                _onUpdateCallback = value;
            }
        }

        public syvelinOnAnimatorEnd onEndCallback
        {

            get
            {
                return _onEndCallback;
            }

            set
            {
                _onEndCallback = value;
            }
        }
        public syvelinAnimatorEase.EType easeType { get { return m_eType; } set { m_eType = value; } }
        public Transform transform { get { return m_t; } set { m_t = value; } }
        public float duration { get { return m_duration; } set { m_duration = value; } }
        public float delta { get { return m_delta; } }

        public void Start()
        {
            m_delta = 0.0f;
            m_coroutine = co_update();
            // Advances once so the first frame of motion is applied right away, before the start
            // callback runs.
            m_coroutine.MoveNext();

            if (_onStartCallback != null)
            {
                _onStartCallback(this);
            }
        }

        public void Stop()
        {
            m_coroutine = null;
        }

        public void Update()
        {
            if (m_coroutine != null)
            {
                // MoveNext returns false once the iterator body has ended. This is the only path
                // that raises the end callback.
                if (m_coroutine.MoveNext() == false)
                {
                    if (_onEndCallback != null)
                    {
                        _onEndCallback(this);
                    }

                    m_coroutine = null;
                }
            }
        }

        public syvelinIAnimatorPosition syvelinIAnimatorPosition
        {
            get
            {
                return this;
            }
        }

        public Vector3 start
        {
            get
            {
                return _start;
            }

            set
            {
                _start = value;
            }
        }

        public Vector3 end
        {
            get
            {
                return _end;
            }

            set
            {
                _end = value;
            }
        }

        private IEnumerator co_update()
        {
            // Only OutExpo moves anything. For any other ease type the iterator ends at once, so
            // the first Update after Start fires the end callback without moving the transform.
            switch (m_eType)
            {
                case syvelinAnimatorEase.EType.OutExpo:
                    {
                        m_delta = 0.0f;


                        while (m_delta <= 1.0f)
                        {
                            // With duration 0.5 and a 0.02 s frame, progress rises 0.04 per frame,
                            // about 25 frames. The loop runs while delta is at most 1, so the last
                            // step may hand the ease a value just over 1.
                            m_delta += Time.deltaTime / m_duration;
                            m_t.position = Vector3.Lerp(_start, _end, syvelinAnimatorEase.OutExpo(0.0f, 1.0f, m_delta));

                            if (_onUpdateCallback != null)
                            {
                                _onUpdateCallback(this);
                            }

                            yield return null;
                        }
                    }
                    break;
            }
        }
    }
