// Stands in for Unity's 2D physics: box colliders, RaycastAll, and trigger enter/exit messages between overlapping colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size => Vector2.zero;

        // The collider's rect around its transform, scaled as the transform is.
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Size.x * Math.Abs(scale.x), Size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.All().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        // The game casts with a zero direction: what it hits are the colliders that hold the origin.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
            Colliders().Where(c => c.bounds.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();

        // Each frame: colliders that begin to overlap get OnTriggerEnter2D, those that stop get OnTriggerExit2D.
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Overlap(a.bounds, b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            var ended = touching.Where(p => !now.Contains(p)).ToList();
            var begun = now.Where(p => !touching.Contains(p)).ToList();
            touching.Clear();
            touching.UnionWith(now);
            foreach (var pair in ended.Where(p => p.Item1 != null && p.Item2 != null)) Tell(pair, "OnTriggerExit2D");
            foreach (var pair in begun) Tell(pair, "OnTriggerEnter2D");
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) < (a.size.x + b.size.x) / 2 && Math.Abs(a.center.y - b.center.y) < (a.size.y + b.size.y) / 2;

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var c in pair.a.gameObject.components.ToList()) Engine.Send(c, message, pair.b);
            foreach (var c in pair.b.gameObject.components.ToList()) Engine.Send(c, message, pair.a);
        }
    }
}
