// Stand-in for the game engine's values, input and components, which this machine lacks: only the
// members that the scripts and the start call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>The upper bound is included.</summary>
        public static float Range(float min, float max) => min + random.Next(0x1000001) / 16777216f * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, so every frame Host runs has the same length; in Unity it is
        /// the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Z, Q, S, D, UpArrow, RightArrow, DownArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>A blank placeholder: only its name.</summary>
    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            BoxCollider2D a = this as BoxCollider2D, b = other as BoxCollider2D;
            return a != null && b != null && a.gameObject != b.gameObject
                && Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2
                && Math.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }

    public class Slider : Component
    {
        public float value;
    }
}
