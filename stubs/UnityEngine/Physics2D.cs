// Stand-in for the Unity engine (UnityEngine): 2D colliders answering point tests; not the real engine.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // The circle scales with the larger of the object's world x/y scale, as in Unity.
        public override bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return Vector2.Distance(point, transform.TransformPoint(offset)) <= r;
        }
    }
}
