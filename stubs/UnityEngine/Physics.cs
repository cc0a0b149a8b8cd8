// Stand-in for the engine 2D physics (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger
        {
            get => default;
            set
            {
            }
        }

        public Rigidbody2D attachedRigidbody { get => default; }
        public Bounds bounds { get => default; }
        public Vector2 offset { get => default; }

        public bool IsTouchingLayers(int layerMask) => false;
        public bool OverlapPoint(Vector2 point) => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get => default; }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get => default; }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get => default; }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity
        {
            get => default;
            set
            {
            }
        }

        public Vector2 position
        {
            get => default;
            set
            {
            }
        }

        public float mass
        {
            get => default;
            set
            {
            }
        }

        public bool IsTouchingLayers(int layerMask) => false;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get => default; }
    }

    public class Collision2D
    {
        public Rigidbody2D rigidbody { get => default; }
        public ContactPoint2D[] contacts { get => default; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get => default; }
        public Vector2 normal { get => default; }
        public float fraction { get => default; }
        public Collider2D collider { get => default; }
        public Rigidbody2D rigidbody { get => default; }
    }

    public static class Physics2D
    {
        internal static void Simulate(float dt) { }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) => null;
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) => default;
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => default;
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => default;
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => null;
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => false;
    }

    public static class Physics
    {
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => false;
    }
}
