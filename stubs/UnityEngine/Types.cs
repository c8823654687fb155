// Stand-in for the rest of the UnityEngine subset that the scripts use: value types, Random,
// Screen, Application, Debug, yield instructions, RequireComponent, AudioSource and CanvasRenderer.
// Not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max excluded; min where max <= min.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 and 320 dpi here; Unity reports the running display.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 320;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity's read-only property that reports the running platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static string temporaryCachePath =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-stand-in-cache")).FullName;

        /// <summary>
        /// Only prints the URL; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Ignores its type; Unity adds the required component when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    // Plays from its Awake, as Unity's does by default.
    public class AudioSource : Behaviour
    {
        internal string state = "stopped";

        internal override void Wake()
        {
            if (state == "stopped") Play();
        }

        public void Play() => state = "playing";
        public void Pause() => state = "paused";
        public void Stop() => state = "stopped";
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public float GetAlpha() => alpha;
        public void SetAlpha(float alpha) => this.alpha = alpha;
    }
}
