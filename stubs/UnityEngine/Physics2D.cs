// A plain stand-in for the Unity engine (see README.md): 2D physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the
            // cast box by it.
            return Cast(origin, size * 0.5f, direction, distance, layerMask);
        }

        /// <summary>One fixed step: move the bodies, push them out of still boxes, then send the contacts.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies are pushed out only by solid colliders that have no Rigidbody2D, so two
                // bodies pass through each other, unlike Unity, where they collide.
                body.Move(dt, colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null));
            }

            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && a.Overlap(b, out float oy) >= -1e-3f && oy >= -1e-3f)
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                Tell(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(pair => !touching.Contains(pair)))
            {
                Tell(a, b, "Exit");
            }
            contacts = touching;
        }

        private static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // No OnCollisionStay2D is sent, unlike Unity, which sends it on each step that two
            // colliders stay in contact.
            if (!trigger && phase == "Stay")
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Engine.Send(a.gameObject, message, trigger ? b : new Collision2D { gameObject = b.gameObject });
            Engine.Send(b.gameObject, message, trigger ? a : new Collision2D { gameObject = a.gameObject });
        }

        /// <summary>The nearest box on the mask's layers that the segment meets, each box grown by half.</summary>
        private static RaycastHit2D Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
        {
            float length = (float)Math.Sqrt(direction.sqrMagnitude);
            Vector2 dir = length > 0 ? direction * (1 / length) : Vector2.zero;
            RaycastHit2D best = default;
            float nearest = float.MaxValue;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 min = c.center - c.size * 0.5f - half, max = c.center + c.size * 0.5f + half;
                float t0 = 0, t1 = distance;
                if (Slab(origin.x, dir.x, min.x, max.x, ref t0, ref t1) && Slab(origin.y, dir.y, min.y, max.y, ref t0, ref t1) && t0 < nearest)
                {
                    nearest = t0;
                    best = new RaycastHit2D { collider = c, point = origin + dir * t0, distance = t0 };
                }
            }
            return best;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(dir) < 1e-9f)
            {
                return origin >= min && origin <= max;
            }
            float near = (min - origin) / dir, far = (max - origin) / dir;
            t0 = Math.Max(t0, Math.Min(near, far));
            t1 = Math.Min(t1, Math.Max(near, far));
            return t0 <= t1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own.
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Collider" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
