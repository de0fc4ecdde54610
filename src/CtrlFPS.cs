/*
 * Turns keyboard, mouse and touch input into a smoothed first-person walk through a
 * CharacterController. Control reads input into the raw direction dir, with z for forward or back
 * and x for strafing. Updates eases curDir toward dir and moves the controller along that
 * direction in the transform's local frame. Init zeroes all three vectors so a restarted walk
 * begins at rest.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using UnityEngine;

    [Serializable]
    internal class CtrlFPS
    {
        [HideInInspector]
        public CharacterController controller;
        [HideInInspector]
        public float speed = 1f;
        private Vector3 dir = Vector3.zero;
        private Vector3 curDir = Vector3.zero;
        private Vector3 dirV = Vector3.zero;

        public float height
        {
            get
            {
                return this.controller.height;
            }
            set
            {
                this.controller.height = value;
                // Keeps the capsule's top at the transform: with height 2 the center is (0, -1,
                // 0), so the capsule spans from 0 down to -2 below the transform.
                this.controller.center = (-1f * Vector3.up) * (value * 0.5f);
            }
        }

        public void Init()
        {
            this.dir = Vector3.zero;
            this.curDir = Vector3.zero;
            this.dirV = Vector3.zero;
        }

        public void Control()
        {
            // With two or more touches forward motion stops, and dir.x keeps its previous value
            // because the strafe keys are not read in this branch.
            if (Input.touchCount > 1)
            {
                this.dir.z = 0f;
            }
            else
            {
                if (Input.touchCount == 1)
                {
                    // Touches in the bottom 12% of the screen walk backward: on a 1000-pixel-high
                    // screen, y 100 is below 120 and gives -1.
                    if (Input.GetTouch(0).position.y > (0.12f * Screen.height))
                    {
                        this.dir.z = 1f;
                    }
                    else
                    {
                        this.dir.z = -1f;
                    }
                }
                else if (Input.GetKey(KeyCode.W))
                {
                    this.dir.z = 1f;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    this.dir.z = -1f;
                }
                else if (Input.GetMouseButton(0))
                {
                    if (Input.mousePosition.y > (0.12f * Screen.height))
                    {
                        this.dir.z = 1f;
                    }
                    else
                    {
                        this.dir.z = -1f;
                    }
                }
                else
                {
                    this.dir.z = 0f;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    this.dir.x = -1f;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    this.dir.x = 1f;
                }
                else
                {
                    this.dir.x = 0f;
                }
            }
        }

        public void Updates(Transform transform, UControlsData data)
        {
            // Eases toward dir over about 0.2 s, so starting and stopping ramp instead of jumping;
            // dirV must persist between calls for this to work.
            this.curDir = Vector3.SmoothDamp(this.curDir, this.dir, ref this.dirV, 0.2f);
            Vector3 direction = transform.TransformDirection(this.curDir);
            if (data.m_HasGravity)
            {
                // SimpleMove takes a speed in units per second and applies gravity itself, while
                // Move takes a displacement, here scaled by a fixed 0.02 per call rather than by
                // frame time.
                this.controller.SimpleMove(direction * this.speed);
            }
            else
            {
                this.controller.Move((direction * this.speed) * 0.02f);
            }
        }
    }
}
