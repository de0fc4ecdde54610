/*
 * Drives the transform's local pitch from touch, key and mouse input, with behavior split by
 * data.m_Mode. Control adjusts the target angle data.m_AngleVA; Updates eases curAngle toward it
 * with SmoothDamp and writes it as the local X Euler angle. Init seeds both from the current local
 * X angle so the first update does not jump.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using UnityEngine;

    [Serializable]
    internal class CtrlVA
    {
        private float curAngle;
        private float angleV;
        private float lastMPY;
        [HideInInspector]
        public float smoothTime = 0.2f;
        [HideInInspector]
        public float speed = 1f;

        public void Init(Transform transform, UControlsData data)
        {
            this.curAngle = transform.localEulerAngles.x;
            data.m_AngleVA = this.curAngle;
            this.angleV = 0f;
            this.lastMPY = Input.mousePosition.y;
        }

        public void Control(UControlsData data)
        {
            // In walk mode pitch is a temporary look: it snaps back to 0 when no input is held and
            // stays within ±45°.
            if (data.m_Mode == UControlMode.Walk)
            {
                // Reacts only to zero or two touches; with one touch, or three or more, the target
                // resets to 0.
                if ((Input.touchCount == 2) || (Input.touchCount == 0))
                {
                    if (Input.touchCount == 2)
                    {
                        // Reads the second touch, so a two-finger vertical drag tilts; a
                        // full-height swipe covers 180° times speed times 4.
                        data.m_AngleVA -= (((Input.GetTouch(1).deltaPosition.y * 180f) / Screen.height) * this.speed) * 4f;
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        data.m_AngleVA -= this.speed;
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        data.m_AngleVA += this.speed;
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        float y = Input.mousePosition.y;
                        if (Input.GetMouseButtonDown(0))
                        {
                            this.lastMPY = y;
                        }
                        // Upward mouse motion lowers the angle: on a 900-pixel-high screen, 90
                        // pixels up at speed 1 subtracts 18°.
                        data.m_AngleVA -= ((y - this.lastMPY) * this.speed) * (180f / Screen.height);
                        this.lastMPY = y;
                    }
                    else
                    {
                        data.m_AngleVA = 0f;
                    }
                    data.m_AngleVA = Mathf.Clamp(data.m_AngleVA, -45f, 45f);
                }
                else
                {
                    data.m_AngleVA = 0f;
                    // Re-syncs the mouse reference so a later drag does not jump by the movement
                    // made meanwhile.
                    this.lastMPY = Input.mousePosition.y;
                }
            }
            else
            {
                // Outside walk mode more than one touch leaves the angle untouched, and releasing
                // input keeps the last value instead of resetting it.
                if (Input.touchCount > 1)
                {
                    return;
                }
                if (Input.touchCount > 0)
                {
                    data.angleVA -= (((Input.GetTouch(0).deltaPosition.y * this.speed) * 180f) / Screen.height) * 4f;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    data.m_AngleVA -= this.speed;
                }
                else if (Input.GetKey(KeyCode.W))
                {
                    data.m_AngleVA += this.speed;
                }
                else if (Input.GetMouseButton(0))
                {
                    float y = Input.mousePosition.y;
                    if (Input.GetMouseButtonDown(0))
                    {
                        this.lastMPY = y;
                    }
                    data.m_AngleVA -= ((y - this.lastMPY) * this.speed) * (180f / Screen.height);
                    this.lastMPY = y;
                }
                // Clamps to the configured range in data.m_LimitVA, x as minimum and y as maximum.
                data.m_AngleVA = Mathf.Clamp(data.m_AngleVA, data.m_LimitVA.x, data.m_LimitVA.y);
            }
        }

        public void Updates(Transform transform, UControlsData data)
        {
            this.curAngle = Mathf.SmoothDamp(this.curAngle, data.m_AngleVA, ref this.angleV, this.smoothTime);
            Vector3 localEulerAngles = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(this.curAngle, localEulerAngles.y, localEulerAngles.z);
        }
    }
}
