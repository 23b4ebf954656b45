// Stand-in for the Unity engine (UnityEngine) physics: 2D colliders as plain shapes (boxes and
// circles in world space, rotation ignored), no physics engine.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract Shape2D GetShape();

        internal Vector2 WorldCenter(Vector2 localCenter)
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            return new Vector2(position.x + localCenter.x * scale.x, position.y + localCenter.y * scale.y);
        }

        internal Shape2D Box(Vector2 localCenter, Vector2 size)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 half = new Vector2(System.Math.Abs(size.x * scale.x) / 2, System.Math.Abs(size.y * scale.y) / 2);
            return new Shape2D(this, WorldCenter(localCenter), half, -1f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Shape2D GetShape()
        {
            return Box(new Vector2(0f, 0f), size);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D GetShape()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
            return new Shape2D(this, WorldCenter(new Vector2(0f, 0f)), new Vector2(0f, 0f), worldRadius);
        }
    }

    // The polygon is the sprite's rectangle, taken when the collider is added (a unit square
    // without a sprite).
    public class PolygonCollider2D : Collider2D
    {
        private Vector2 _boxCenter;
        private Vector2 _boxSize = new Vector2(1f, 1f);

        internal override void OnCreated()
        {
            base.OnCreated();
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            Sprite sprite = spriteRenderer != null ? spriteRenderer.sprite : null;
            if (sprite == null)
            {
                return;
            }
            float ppu = sprite.pixelsPerUnit;
            Rect rect = sprite.rect;
            Vector2 pivot = sprite.pivot;
            _boxSize = new Vector2(rect.width / ppu, rect.height / ppu);
            _boxCenter = new Vector2((rect.width / 2 - pivot.x) / ppu, (rect.height / 2 - pivot.y) / ppu);
        }

        internal override Shape2D GetShape()
        {
            return Box(_boxCenter, _boxSize);
        }
    }

    /// <summary>
    /// This class is empty here, while Unity's PhysicsMaterial2D carries friction and bounciness.
    /// Nothing in this physics reads the material.
    /// </summary>
    public class PhysicsMaterial2D : Object
    {
    }

    // A world-space box (radius < 0) or circle.
    internal readonly struct Shape2D
    {
        public readonly Collider2D collider;
        public readonly Vector2 center;
        public readonly Vector2 half;
        public readonly float radius;

        public Shape2D(Collider2D collider, Vector2 center, Vector2 half, float radius)
        {
            this.collider = collider;
            this.center = center;
            this.half = half;
            this.radius = radius;
        }

        public Vector2 ClosestPoint(Vector2 p)
        {
            if (radius < 0)
            {
                return new Vector2(Clamp(p.x, center.x - half.x, center.x + half.x), Clamp(p.y, center.y - half.y, center.y + half.y));
            }
            float distance = Distance(p, center);
            if (distance <= radius)
            {
                return p;
            }
            return new Vector2(center.x + (p.x - center.x) * radius / distance, center.y + (p.y - center.y) * radius / distance);
        }

        public bool Touches(Vector2 p, float withinRadius)
        {
            return Distance(p, ClosestPoint(p)) <= withinRadius;
        }

        public bool Overlaps(Shape2D other)
        {
            if (radius >= 0)
            {
                return other.Touches(center, radius);
            }
            if (other.radius >= 0)
            {
                return Touches(other.center, other.radius);
            }
            return System.Math.Abs(center.x - other.center.x) <= half.x + other.half.x
                && System.Math.Abs(center.y - other.center.y) <= half.y + other.half.y;
        }

        private static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        private static float Distance(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return (float)System.Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
