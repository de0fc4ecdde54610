/*
 * Drives a camera-style zoom distance. Control turns a two-finger pinch, the arrow keys or the
 * scroll wheel into the target data.m_Distance and clamps it. Updates eases the private curDis
 * toward that target and places the transform along its own local back axis. Init seeds curDis
 * from data.distance and zeroes the damping velocity, so easing starts from that value.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using UnityEngine;

    [Serializable]
    internal class CtrlDis
    {
        private float curDis;
        private float disV;
        private float m_LastDis;
        [HideInInspector]
        public float smoothTime = 0.2f;
        [HideInInspector]
        public float speed = 1f;

        public void Init(UControlsData data)
        {
            this.curDis = data.distance;
            this.disV = 0f;
        }

        public void Control(UControlsData data)
        {
            if (data.mode == UControlMode.Walk)
            {
                data.m_Distance = 0f;
            }
            else
            {
                if (Input.touchCount == 2)
                {
                    Touch touch = Input.GetTouch(0);
                    Touch touch2 = Input.GetTouch(1);
                    float d = Vector2.Distance(touch.position, touch2.position);
                    // Resetting the baseline when the second finger lands stops the first pinch
                    // frame from jumping by the whole gap between the fingers.
                    if (touch2.phase == TouchPhase.Began)
                    {
                        this.m_LastDis = d;
                    }
                    // Spreading the fingers shrinks the distance: a gap growing from 100 to 110
                    // pixels with speed 1 subtracts 3.
                    data.m_Distance -= ((d - this.m_LastDis) * 0.3f) * this.speed;
                    this.m_LastDis = d;
                }
                else if (Input.GetKey(KeyCode.UpArrow))
                {
                    data.m_Distance += this.speed * 0.8f;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    data.m_Distance -= this.speed * 0.8f;
                }
                else
                {
                    data.m_Distance -= (Input.GetAxis("Mouse ScrollWheel") * 50f) * this.speed;
                }
                data.m_Distance = Mathf.Clamp(data.m_Distance, data.m_LimitDis.x, data.m_LimitDis.y);
            }
        }

        public void Updates(Transform transform, UControlsData data)
        {
            this.curDis = Mathf.SmoothDamp(this.curDis, data.m_Distance, ref this.disV, this.smoothTime);
            transform.localPosition = transform.localRotation * new Vector3(0f, 0f, -this.curDis);
        }
    }
}
