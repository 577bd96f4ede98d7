// Stands in for Unity's physics engine (UnityEngine.Physics): gravity, sphere bodies, bounces and contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Slower hits than this (m/s along the normal) do not bounce, as in Unity.</summary>
        public static float bounceThreshold = 2;

        // A solid contact lasts while the gap stays under this, so a resting ball enters once.
        const float Skin = 0.002f;

        // Each moving body's contacts of the last substep: only new ones send Enter messages.
        static Dictionary<Rigidbody, HashSet<Collider>> touching = new Dictionary<Rigidbody, HashSet<Collider>>();

        /// <summary>Moves every active, non-kinematic Rigidbody that has a SphereCollider by dt seconds.</summary>
        public static void Simulate(float dt)
        {
            if (dt <= 0)
            {
                return;
            }
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    foreach (Collider c in go.GetComponents<Collider>())
                    {
                        if (c.enabled)
                        {
                            all.Add(c);
                        }
                    }
                }
            }
            Dictionary<Rigidbody, HashSet<Collider>> next = new Dictionary<Rigidbody, HashSet<Collider>>();
            foreach (Collider c in all)
            {
                Rigidbody rb = c.attachedRigidbody;
                // Only a Rigidbody with a SphereCollider moves in this stub, and it never rotates,
                // unlike Unity, which moves bodies of every collider shape and turns them too.
                if (c is SphereCollider s && rb != null && !rb.isKinematic && !next.ContainsKey(rb))
                {
                    HashSet<Collider> was;
                    next[rb] = touching.TryGetValue(rb, out was) ? was : new HashSet<Collider>();
                    Move(rb, s, all, next[rb], dt);
                }
            }
            touching = next;
        }

        static void Move(Rigidbody rb, SphereCollider s, List<Collider> all, HashSet<Collider> was, float dt)
        {
            Vector3 a = rb.accel + (rb.useGravity ? gravity : Vector3.zero);
            rb.accel = Vector3.zero;
            float r = s.WorldRadius;
            // Substeps short enough that the ball moves at most half its radius in each.
            int n = (int)Math.Clamp(Math.Ceiling((rb.velocity + a * dt).magnitude * dt / Math.Max(r / 2, 0.005f)), 2, 500);
            float h = dt / n;
            for (int i = 0; i < n; i++)
            {
                rb.velocity = (rb.velocity + a * h) * Math.Max(0, 1 - rb.drag * h);
                rb.transform.position = rb.transform.position + rb.velocity * h;
                HashSet<Collider> now = new HashSet<Collider>();
                bool stop = false;
                foreach (Collider c in all)
                {
                    if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || c.attachedRigidbody == rb)
                    {
                        continue;
                    }
                    Vector3 nrm;
                    float depth = c.Depth(s.WorldCenter, r, out nrm);
                    bool trigger = c.isTrigger || s.isTrigger;
                    if (depth <= (trigger ? 0 : -Skin))
                    {
                        continue;
                    }
                    now.Add(c);
                    bool fresh = !was.Contains(c);
                    Vector3 pos = rb.transform.position;
                    if (trigger)
                    {
                        if (fresh)
                        {
                            // Only Enter messages are sent in this stub, unlike Unity, which also
                            // sends Stay and Exit messages for triggers and collisions.
                            rb.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                            c.gameObject.SendMessage("OnTriggerEnter", s, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else
                    {
                        Rigidbody other = c.attachedRigidbody;
                        Vector3 rel = rb.velocity - (other != null ? other.velocity : Vector3.zero);
                        if (depth > 0)
                        {
                            pos = pos + nrm * depth;
                            rb.transform.position = pos;
                        }
                        float vn = Vector3.Dot(rel, nrm);
                        if (vn < 0)
                        {
                            float e = -vn > bounceThreshold ? (Bounce(s) + Bounce(c)) / 2 : 0;
                            // Only this body's velocity changes here, and mass plays no part,
                            // unlike Unity, which pushes both bodies according to their masses.
                            rb.velocity = rb.velocity - nrm * ((1 + e) * vn);
                        }
                        if (fresh)
                        {
                            rb.gameObject.SendMessage("OnCollisionEnter", new Collision(c, rel), SendMessageOptions.DontRequireReceiver);
                            c.gameObject.SendMessage("OnCollisionEnter", new Collision(s, rel), SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    // A receiver that moved, hid, froze or destroyed the ball ends its step here.
                    if (fresh && (rb == null || s == null || !s.enabled || rb.isKinematic || !rb.gameObject.activeInHierarchy || !Same(rb.transform.position, pos)))
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    was.UnionWith(now);
                    return;
                }
                was.Clear();
                was.UnionWith(now);
            }
        }

        static float Bounce(Collider c)
        {
            return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0;
        }

        static bool Same(Vector3 a, Vector3 b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }
    }
}
