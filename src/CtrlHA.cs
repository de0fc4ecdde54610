/*
 * Drives the transform's yaw from touch, key and mouse input. Control accumulates a target angle
 * in data.angleHA, and Updates eases curAngle toward it with SmoothDamp and writes it as the Y
 * Euler angle, keeping X and Z. Init copies the target into curAngle so enabling causes no jump.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using UnityEngine;

    [Serializable]
    internal class CtrlHA
    {
        private float curAngle;
        private float angleV;
        private float lastMPX;
        [HideInInspector]
        public float smoothTime = 0.2f;
        [HideInInspector]
        public float speed = 1f;

        public void Init(UControlsData data)
        {
            this.curAngle = data.angleHA;
            this.angleV = 0f;
            this.lastMPX = Input.mousePosition.x;
        }

        public void Control(UControlsData data)
        {
            // Ignores all input while two or more touches are down.
            if (Input.touchCount <= 1)
            {
                if (Input.touchCount > 0)
                {
                    // A full-width swipe turns 360° times speed times 4: on a 1000-pixel-wide
                    // screen a 10-pixel delta at speed 1 adds 14.4°.
                    data.angleHA += (((Input.GetTouch(0).deltaPosition.x * 360f) / Screen.width) * this.speed) * 4f;
                }
                else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    data.angleHA += this.speed;
                }
                else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    data.angleHA -= this.speed;
                }
                else if (Input.GetMouseButton(0))
                {
                    float x = Input.mousePosition.x;
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Resets the reference on press so the first frame of a drag adds no turn.
                        this.lastMPX = x;
                    }
                    data.angleHA += ((x - this.lastMPX) * (360f / Screen.width)) * this.speed;
                    this.lastMPX = x;
                }
                // A limit of exactly (0, 360) means unlimited, so the angle may grow past 360
                // without clamping.
                if (data.limitHA != new Vector2(0f, 360f))
                {
                    data.angleHA = Mathf.Clamp(data.angleHA, data.limitHA.x, data.limitHA.y);
                }
            }
        }

        public void Updates(Transform transform, UControlsData data)
        {
            this.curAngle = Mathf.SmoothDamp(this.curAngle, data.angleHA, ref this.angleV, this.smoothTime);
            Vector3 eulerAngles = transform.eulerAngles;
            transform.eulerAngles = new Vector3(eulerAngles.x, this.curAngle, eulerAngles.z);
        }
    }
}
