// Stand-in for the Unity engine's 2D physics, not the engine itself: circle colliders, trigger
// messages and ray casts, written for this project from what src/ calls. There is no collision
// response: bodies move only where MovePosition puts them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // Degrees.
        public float rotation;

        public Vector2 position
        {
            get => gameObject.position;
            set => gameObject.position = value;
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // Each layer name gets its number the first time it is named, so every caller agrees on it.
    public static class LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
    }

    public static class Physics2D
    {
        // Pairs of colliders that overlapped at the last step.
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        private static List<CircleCollider2D> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<CircleCollider2D>()).ToList();

        // The nearest collider, triggers included, that the ray meets within distance on a layer of
        // the mask; a ray that starts inside a collider meets it at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction.Normalize();
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (CircleCollider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float dx = c.gameObject.position.x - origin.x;
                float dy = c.gameObject.position.y - origin.y;
                float along = dx * direction.x + dy * direction.y;
                float across = dx * dx + dy * dy - along * along;
                if (across > c.radius * c.radius) continue;
                float half = (float)Math.Sqrt(c.radius * c.radius - across);
                if (along + half < 0) continue;
                float enter = Math.Max(0, along - half);
                if (enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D for each pair of which one
        // collider at least is a trigger.
        internal static void Step()
        {
            List<CircleCollider2D> colliders = Colliders();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    float dx = a.gameObject.position.x - b.gameObject.position.x;
                    float dy = a.gameObject.position.y - b.gameObject.position.y;
                    float reach = a.radius + b.radius;
                    if ((a.isTrigger || b.isTrigger) && dx * dx + dy * dy < reach * reach) now.Add((a, b));
                }
            }
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p))) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        private static void Send((CircleCollider2D, CircleCollider2D) pair, string message)
        {
            foreach (MonoBehaviour b in pair.Item1.gameObject.components.OfType<MonoBehaviour>()) b.Send(message, pair.Item2);
            foreach (MonoBehaviour b in pair.Item2.gameObject.components.OfType<MonoBehaviour>()) b.Send(message, pair.Item1);
        }
    }
}
