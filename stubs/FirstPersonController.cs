// Stand-in for the Standard Assets first-person controller: walks and looks for the player at the
// host's request, and keeps the cursor locked (its mouse look) while controls are not blocked.
using System;
using System.Linq;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public static bool isBlockControls;
        internal float walkSpeed = 5;
        internal AudioClip[] footstepSounds = new AudioClip[0];
        internal Vector3? walkTarget;

        public void Init()
        {
            walkTarget = null;
        }

        public void ChangeWalkSpeed(float speed)
        {
            walkSpeed = speed;
        }

        public void ChangeFootsteps(AudioClip[] footsteps)
        {
            footstepSounds = footsteps;
        }

        internal bool CanMove => !isBlockControls && isActiveAndEnabled;

        internal bool WalkTo(float x, float z)
        {
            if (!CanMove) return false;
            walkTarget = new Vector3(x, transform.position.y, z);
            return true;
        }

        internal bool LookAt(Vector3 point)
        {
            if (!CanMove) return false;
            var camera = transform.children.Select(child => child.GetComponent<Camera>()).FirstOrDefault(c => c != null)?.transform ?? transform;
            var d = point - camera.position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * Mathf.Rad2Deg);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg);
            transform.rotation = Quaternion.Euler(0, yaw, 0);
            camera.localRotation = Quaternion.Euler(pitch, 0, 0);
            return true;
        }

        /// <summary>
        /// Walks straight to walkTarget at walkSpeed with no input, gravity or footstep sounds,
        /// unlike the Standard Assets controller, which moves a CharacterController from player
        /// input.
        /// </summary>
        private void Update()
        {
            if (isBlockControls)
            {
                walkTarget = null;
                return;
            }
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            if (walkTarget == null) return;
            var d = walkTarget.Value - transform.position;
            float step = walkSpeed * Time.deltaTime;
            transform.position = d.magnitude <= step ? walkTarget.Value : transform.position + d.normalized * step;
            if (d.magnitude <= step) walkTarget = null;
        }
    }
}
