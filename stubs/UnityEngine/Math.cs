// Stand-in for the engine math types (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public static implicit operator int (LayerMask mask) => 0;
        public static implicit operator LayerMask(int intVal) => default;
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get => default; }
        public static Vector2 one { get => default; }
        public static Vector2 up { get => default; }
        public static Vector2 right { get => default; }
        public float magnitude { get => default; }
        public float sqrMagnitude { get => default; }
        public Vector2 normalized { get => default; }

        public void Normalize()
        {
        }

        public void Scale(Vector2 scale)
        {
        }

        public static float Distance(Vector2 a, Vector2 b) => 0;
        public static float Dot(Vector2 lhs, Vector2 rhs) => 0;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => default;
        public static Vector2 Max(Vector2 lhs, Vector2 rhs) => default;
        public static Vector2 Min(Vector2 lhs, Vector2 rhs) => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => default;
        public static Vector2 operator -(Vector2 a, Vector2 b) => default;
        public static Vector2 operator *(Vector2 a, float d) => default;
        public static Vector2 operator *(float d, Vector2 a) => default;
        public static Vector2 operator /(Vector2 a, float d) => default;
        public static bool operator ==(Vector2 lhs, Vector2 rhs) => false;
        public static bool operator !=(Vector2 lhs, Vector2 rhs) => false;
        public static implicit operator Vector2(Vector3 v) => default;
        public static implicit operator Vector3(Vector2 v) => default;
        public override bool Equals(object other) => false;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            this.z = 0;
        }

        public static Vector3 zero { get => default; }
        public static Vector3 one { get => default; }
        public static Vector3 up { get => default; }
        public static Vector3 down { get => default; }
        public static Vector3 right { get => default; }
        public static Vector3 forward { get => default; }
        public float magnitude { get => default; }
        public float sqrMagnitude { get => default; }
        public Vector3 normalized { get => default; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => default;
        public static Vector3 Project(Vector3 vector, Vector3 onNormal) => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => default;
        public static Vector3 operator *(Vector3 a, float d) => default;
        public static Vector3 operator /(Vector3 a, float d) => default;
        public static bool operator ==(Vector3 lhs, Vector3 rhs) => false;
        public static bool operator !=(Vector3 lhs, Vector3 rhs) => false;
    }

    public struct Quaternion
    {
        public static Quaternion identity { get => default; }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) => default;
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) => default;
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => default;
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => default;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get => default; }
        public static Color black { get => default; }
        public static Color clear { get => default; }
        public static Color yellow { get => default; }

        public static Color Lerp(Color a, Color b, float t) => default;
        public static Color operator *(Color a, float b) => default;
        public static bool operator ==(Color lhs, Color rhs) => false;
        public static bool operator !=(Color lhs, Color rhs) => false;
    }

    public struct Color32
    {
        public byte r, g, b, a; // TEMP for Mesh.colors32 in Rendering.cs: the math branch declares these fields
        public static implicit operator Color32(Color c) => default;
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }

        public float height
        {
            get => default;
            set
            {
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center
        {
            get => default;
            set
            {
            }
        }

        public Vector3 extents
        {
            get => default;
            set
            {
            }
        }

        public bool Contains(Vector3 point) => false;
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => 0;
        public static float Abs(float f) => 0;
        public static float Min(float a, float b) => 0;
        public static int Min(int a, int b) => 0;
        public static int Min(params int[] values) => 0;
        public static float Max(float a, float b) => 0;
        public static int Max(int a, int b) => 0;
        public static float Pow(float f, float p) => 0;
        public static int CeilToInt(float f) => 0;
        public static int RoundToInt(float f) => 0;
        public static float Sign(float f) => 0;
        public static float Clamp(float value, float min, float max) => 0;
        public static float Clamp01(float value) => 0;
        public static float Lerp(float a, float b, float t) => 0;
        public static float SmoothStep(float from, float to, float t) => 0;
        public static float PingPong(float t, float length) => 0;
    }

    public static class Random
    {
        public static float value { get => default; }
        public static Vector2 insideUnitCircle { get => default; }

        public static int Range(int min, int max) => 0;
    }
}
