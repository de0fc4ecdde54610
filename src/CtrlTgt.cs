/*
 * Moves a target point with three-finger drags, middle-mouse drags or WASD, and eases the
 * transform's position toward it. Init records the current position as both the target and
 * firstPos, the anchor the target may not leave by more than data.m_TgtCtrlRadius. Control edits
 * data.m_TgtPos only while data.m_TgtCanCtrl is set; Updates follows it with SmoothDamp over
 * smoothTime.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using UnityEngine;

    [Serializable]
    internal class CtrlTgt
    {
        private Vector3 tgtPosV = Vector3.zero;
        [HideInInspector]
        public float smoothTime = 0.2f;
        [HideInInspector]
        public float speed = 1f;
        private Vector3 lastMP = Vector3.zero;
        [HideInInspector]
        public Vector3 firstPos = Vector3.zero;

        public void Init(Transform transform, UControlsData data)
        {
            data.m_TgtPos = transform.position;
            this.tgtPosV = Vector3.zero;
            this.lastMP = Input.mousePosition;
            this.firstPos = data.m_TgtPos;
        }

        public void Control(Transform transform, UControlsData data)
        {
            if (data.m_TgtCanCtrl)
            {
                if (Input.touchCount >= 3)
                {
                    // Uses the third touch's delta; screen y maps to the local forward axis, and
                    // the result is subtracted so the target moves opposite to the drag.
                    Vector2 delta = Input.GetTouch(2).deltaPosition * this.speed;
                    data.m_TgtPos -= transform.rotation * new Vector3(delta.x, 0f, delta.y);
                }
                else if (Input.GetMouseButton(2))
                {
                    Vector3 mousePosition = Input.mousePosition;
                    if (Input.GetMouseButtonDown(2))
                    {
                        this.lastMP = mousePosition;
                    }
                    // Mouse drags are scaled by 0.1 on top of speed, while touch deltas use speed
                    // alone.
                    Vector3 delta = ((mousePosition - this.lastMP) * this.speed) * 0.1f;
                    data.m_TgtPos -= transform.rotation * new Vector3(delta.x, 0f, delta.y);
                    this.lastMP = mousePosition;
                }
                else if (Input.GetKey(KeyCode.W))
                {
                    // Keys move a fixed 0.3 units per call, independent of speed and frame time.
                    data.m_TgtPos += (transform.rotation * Vector3.forward) * 0.3f;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    data.m_TgtPos -= (transform.rotation * Vector3.forward) * 0.3f;
                }
                else if (Input.GetKey(KeyCode.A))
                {
                    data.m_TgtPos -= (transform.rotation * Vector3.right) * 0.3f;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    data.m_TgtPos += (transform.rotation * Vector3.right) * 0.3f;
                }
                Vector3 offset = data.m_TgtPos - this.firstPos;
                // Clamps distance from the anchor: with radius 5, an offset of (6, 0, 8), length
                // 10, becomes (3, 0, 4).
                offset = Vector3.ClampMagnitude(offset, data.m_TgtCtrlRadius);
                data.m_TgtPos = offset + this.firstPos;
            }
        }

        public void Updates(Transform transform, UControlsData data)
        {
            transform.position = Vector3.SmoothDamp(transform.position, data.m_TgtPos, ref this.tgtPosV, this.smoothTime);
        }
    }
}
