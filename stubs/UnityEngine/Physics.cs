// Stand-in for the Unity engine's physics and camera: sphere colliders, raycasts that skip layer 2
// (Ignore Raycast), OnCollisionEnter/OnCollisionExit between overlapping non-trigger colliders, and
// a top-down main camera (screen x,y = 400 + 20 * world x, 300 + 20 * world z).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Colliders()
        {
            List<SphereCollider> all = new List<SphereCollider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is SphereCollider s) all.Add(s);
                }
            }
            return all;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (SphereCollider s in Colliders())
            {
                if (s.gameObject.layer == 2) continue;
                Vector3 o = ray.origin - s.transform.position;
                float b = o.x * ray.direction.x + o.y * ray.direction.y + o.z * ray.direction.z;
                float c = o.x * o.x + o.y * o.y + o.z * o.z - s.radius * s.radius;
                float disc = b * b - c;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0 || t >= best) continue;
                best = t;
                hitInfo.collider = s;
            }
            return hitInfo.collider != null;
        }

        static bool Touching(SphereCollider a, SphereCollider b)
        {
            return Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
        }

        static void Tell(SphereCollider to, SphereCollider other, string message)
        {
            if (to.destroyed) return;
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour) Engine.Send(c, message, new Collision { collider = other });
            }
        }

        internal static void Step()
        {
            // Any two overlapping non-trigger spheres make a contact, with no Rigidbody needed,
            // and no OnCollisionStay or trigger messages are sent; Unity needs a Rigidbody and
            // sends those too.
            List<SphereCollider> solid = Colliders().FindAll(s => !s.isTrigger);
            foreach ((SphereCollider a, SphereCollider b) in new List<(SphereCollider, SphereCollider)>(contacts))
            {
                if (solid.Contains(a) && solid.Contains(b) && Touching(a, b)) continue;
                contacts.Remove((a, b));
                Tell(a, b, "OnCollisionExit");
                Tell(b, a, "OnCollisionExit");
            }
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    SphereCollider a = solid[i], b = solid[j];
                    if (a.id > b.id) { a = solid[j]; b = solid[i]; }
                    if (contacts.Contains((a, b)) || !Touching(a, b)) continue;
                    contacts.Add((a, b));
                    Tell(a, b, "OnCollisionEnter");
                    Tell(b, a, "OnCollisionEnter");
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(new Vector3((p.x - 400) / 20, transform.position.y, (p.y - 300) / 20), new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            return new Vector3(400 + 20 * w.x, 300 + 20 * w.z, transform.position.y - w.y);
        }
    }
}
