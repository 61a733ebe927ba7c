// A plain stand-in for the game engine's types that the mod calls; it is not the engine and renders nothing.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"({x}, {y}, {width} x {height})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>With no renderer there is nothing to clip, so a group only marks where drawing begins and ends.</summary>
    public static class GUI
    {
        public static void BeginGroup(Rect position) { }

        public static void EndGroup() { }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }
}
