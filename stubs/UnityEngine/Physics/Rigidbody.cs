// Stand-in for the Unity engine (see README.md): Rigidbody, moved by its velocity and by MovePosition/MoveRotation at the physics step (no forces, no gravity, no contacts).
namespace UnityEngine
{
    /// <summary>
    /// At the physics step after FixedUpdate, MovePosition/MoveRotation are applied, then a body
    /// that is neither kinematic nor asleep moves by velocity * fixedDeltaTime (and turns by its
    /// angular velocity). Setting a velocity wakes the body.
    /// </summary>
    public sealed class Rigidbody : Component
    {
        private Vector3 velocity__ = Vector3.zero;
        private Vector3 angularVelocity__ = Vector3.zero;
        private bool sleeping__;
        private bool hasMovePosition__;
        private Vector3 movePosition__;
        private bool hasMoveRotation__;
        private Quaternion moveRotation__;

        public Vector3 velocity
        {
            get { return velocity__; }
            set
            {
                velocity__ = value;
                sleeping__ = false;
            }
        }

        public bool isKinematic { get; set; }

        public bool freezeRotation { get; set; }

        public void MoveRotation(Quaternion rot)
        {
            moveRotation__ = rot;
            hasMoveRotation__ = true;
        }

        public void WakeUp()
        {
            sleeping__ = false;
        }

        public void Sleep()
        {
            sleeping__ = true;
        }

        internal void Step(float dt)
        {
            Transform t = transform;
            if (hasMovePosition__)
            {
                t.position = movePosition__;
                hasMovePosition__ = false;
            }
            if (hasMoveRotation__)
            {
                t.rotation = moveRotation__;
                hasMoveRotation__ = false;
            }
            if (isKinematic || sleeping__)
            {
                return;
            }
            t.position = t.position + velocity__ * dt;
            float speed = angularVelocity__.magnitude;
            if (speed > 0f && !freezeRotation)
            {
                t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity__ / speed) * t.rotation;
            }
        }
    }
}
