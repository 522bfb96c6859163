// A plain stand-in for the Unity engine (see README.md): bodies and box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    /// <summary>Mass 1. Forces wait for the next fixed step; a frozen axis neither moves nor keeps speed.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        private Vector2 impulses;
        private Vector2 forces;
        private Vector2? target;
        private float? targetRotation;

        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting position moves the body.
        /// </summary>
        public Vector2 position => transform.position;

        public float rotation => transform.eulerAngles.z;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                impulses += force;
            }
            else
            {
                forces += force;
            }
        }

        public void MovePosition(Vector2 position) => target = position;

        public void MoveRotation(float angle) => targetRotation = angle;

        internal void Move(float dt, IEnumerable<Collider2D> walls)
        {
            Vector2 v = velocity + Physics2D.gravity * (gravityScale * dt) + impulses + forces * dt;
            Vector2 p = target ?? position + v * dt;
            impulses = forces = Vector2.zero;
            target = null;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0;
                p.x = position.x;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0;
                p.y = position.y;
            }
            transform.position = new Vector3(p.x, p.y, transform.position.z);
            // Only MoveRotation turns a body here, unlike Unity, where contacts and torque spin it
            // unless FreezeRotation is set.
            if (targetRotation.HasValue)
            {
                transform.eulerAngles = new Vector3(0, 0, targetRotation.Value);
                targetRotation = null;
            }

            // Out of each still box along the axis of least overlap, losing the speed on that axis.
            foreach (Collider2D own in gameObject.GetComponents<Collider2D>())
            {
                if (!own.enabled || own.isTrigger)
                {
                    continue;
                }
                foreach (Collider2D wall in walls)
                {
                    float ox = own.Overlap(wall, out float oy);
                    if (ox <= 0 || oy <= 0)
                    {
                        continue;
                    }
                    Vector2 away = own.center - wall.center;
                    if (ox < oy)
                    {
                        transform.position += new Vector3(away.x < 0 ? -ox : ox, 0, 0);
                        v.x = 0;
                    }
                    else
                    {
                        transform.position += new Vector3(0, away.y < 0 ? -oy : oy, 0);
                        v.y = 0;
                    }
                }
            }
            velocity = v;
        }
    }

    /// <summary>Every collider is an axis-aligned box of size, centred at the position plus offset.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Every collider has a size in this stub; in Unity only BoxCollider2D does.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 center => (Vector2)transform.position + offset;

        /// <summary>The overlap on x, with the one on y; negative where the boxes are apart.</summary>
        internal float Overlap(Collider2D other, out float y)
        {
            Vector2 d = center - other.center;
            y = (size.y + other.size.y) / 2 - Math.Abs(d.y);
            return (size.x + other.size.x) / 2 - Math.Abs(d.x);
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// A box of size here, unlike Unity, which uses the polygon's points.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
    }
}
