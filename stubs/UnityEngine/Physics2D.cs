// Stands in for the Unity engine's 2D physics: bodies, box colliders, their messages and Linecast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        internal Vector2 force;
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        // A body turned Static stops.
        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                    velocity = new Vector2(0, 0);
            }
        }

        // A Force acts over the next step; an Impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Impulse)
                velocity += force * (1 / mass);
            else
                this.force += force;
        }
    }

    // An axis-aligned box of the given size around the object's position.
    public class Collider2D : Component
    {
        /// <summary>
        /// The box keeps this size whatever the transform's scale, unlike Unity's BoxCollider2D,
        /// whose box grows with the object's scale.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
        public bool enabled = true;

        internal RigidbodyType2D type => GetComponent<Rigidbody2D>()?.bodyType ?? RigidbodyType2D.Static;

        // How far apart the two boxes are on each axis; negative where they overlap.
        internal Vector2 Gap(Collider2D other)
        {
            Vector2 d = transform.position - other.transform.position;
            return new Vector2(Math.Abs(d.x), Math.Abs(d.y)) - (size + other.size) * 0.5f;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Touch = 0.01f;
        static readonly Vector2 Gravity = new Vector2(0, -9.81f);
        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.objects.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();

        // The first enabled collider on a layer of the mask that the segment touches, start inside included.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float first = float.MaxValue;
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 center = c.transform.position, half = c.size * 0.5f;
                float enter = 0, leave = 1;
                for (int axis = 0; axis < 2; axis++)
                {
                    float from = axis == 0 ? start.x : start.y, to = axis == 0 ? end.x : end.y;
                    float min = axis == 0 ? center.x - half.x : center.y - half.y, max = axis == 0 ? center.x + half.x : center.y + half.y;
                    if (from == to)
                    {
                        if (from < min || from > max)
                            leave = -1;
                        continue;
                    }
                    float t1 = (min - from) / (to - from), t2 = (max - from) / (to - from);
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave && enter < first)
                {
                    first = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // One fixed step: bodies move, Dynamic ones are pushed out of solid colliders of other objects that
        // are not Dynamic, then the collision and trigger messages go out.
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodies = Engine.objects.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null)
                .OrderBy(b => b.bodyType == RigidbodyType2D.Dynamic).ToList();
            foreach (var body in bodies)
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    body.velocity += (Gravity * body.gravityScale + body.force * (1 / body.mass)) * dt;
                body.force = new Vector2(0, 0);
                if (body.bodyType == RigidbodyType2D.Static)
                    continue;
                body.transform.position += (Vector3)(body.velocity * dt);
                var own = body.GetComponent<Collider2D>();
                if (body.bodyType != RigidbodyType2D.Dynamic || own == null || !own.enabled || own.isTrigger)
                    continue;
                // Only colliders that are not Dynamic push a Dynamic body out here, while Unity's
                // solver also separates two Dynamic bodies from each other.
                foreach (var other in colliders.Where(o => o.gameObject != body.gameObject && !o.isTrigger && o.type != RigidbodyType2D.Dynamic))
                {
                    Vector2 gap = own.Gap(other);
                    if (gap.x >= 0 || gap.y >= 0)
                        continue;
                    Vector3 d = body.transform.position - other.transform.position;
                    if (gap.x > gap.y)
                    {
                        body.transform.position += new Vector3(Math.Sign(d.x) * -gap.x, 0, 0);
                        if (body.velocity.x * d.x < 0)
                            body.velocity = new Vector2(0, body.velocity.y);
                    }
                    else
                    {
                        body.transform.position += new Vector3(0, Math.Sign(d.y) * -gap.y, 0);
                        if (body.velocity.y * d.y < 0)
                            body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }

            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 gap = a.Gap(b);
                    bool moving = a.isTrigger || b.isTrigger
                        ? a.type != RigidbodyType2D.Static || b.type != RigidbodyType2D.Static
                        : a.type == RigidbodyType2D.Dynamic || b.type == RigidbodyType2D.Dynamic;
                    if (a.gameObject != b.gameObject && gap.x < Touch && gap.y < Touch && moving)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!contacts.Contains((a, b)))
                    Send(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                else if (!trigger)
                    Send(a, b, "OnCollisionStay2D");
            }
            // Trigger pairs get no OnTriggerStay2D or OnTriggerExit2D here, unlike Unity, which
            // sends both.
            foreach (var (a, b) in contacts.Where(pair => !now.Contains(pair) && !pair.Item1.isTrigger && !pair.Item2.isTrigger))
                Send(a, b, "OnCollisionExit2D");
            contacts = now;
        }

        // Each side is told of the other: a trigger message carries the other collider, a collision message
        // the other object.
        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                if (!self.gameObject.destroyed)
                    foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        script.Send(message, message == "OnTriggerEnter2D" ? (object)other : new Collision2D { gameObject = other.gameObject });
        }

        internal static void Reset() => contacts.Clear();
    }
}
