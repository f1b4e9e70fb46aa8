// Stand-in for the Unity engine's value types and services: Vector2, Rect, Color, Mathf, Debug
// (the console), Time, Screen, Application, PlayerPrefs (a JSON file kept between runs),
// RenderSettings, and the components that the scripts touch: Camera, Canvas, Animation,
// ParticleSystem, AudioSource, AudioMixer; art assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Audio;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        /// <summary>
        /// A plain settable field here; in Unity deltaTime is read-only and updated by the engine
        /// each frame.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 in this stub; Unity reports the real screen height in pixels.
        /// </summary>
        public static int height = 1920;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "clicker", "PlayerPrefs.json");
        internal static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientEquatorColor, ambientGroundColor, ambientSkyColor, fogColor;
        public static bool fog;
        public static FogMode fogMode;
        public static float fogDensity, fogStartDistance, fogEndDistance;
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Camera : Component
    {
        /// <summary>
        /// Returns any Camera found, whereas Unity's Camera.main returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
    }

    public class Canvas : Component
    {
        public float scaleFactor = 1;
    }

    public class Animation : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        int maxParticles = 1000;
        bool subEmittersEnabled;
        public int subEmittersTriggered;

        public MainModule main => new MainModule { system = this };
        public SubEmittersModule subEmitters => new SubEmittersModule { system = this };
        /// <summary>
        /// Only counts the call; Unity emits the sub-emitter's particles.
        /// </summary>
        public void TriggerSubEmitter(int subEmitterIndex) => subEmittersTriggered++;

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
        }

        public struct SubEmittersModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.subEmittersEnabled; set => system.subEmittersEnabled = value; }
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        /// <summary>
        /// Prints a line, with the dB its mixer group reports, instead of playing sound as Unity
        /// does.
        /// </summary>
        public void Play()
        {
            float db = 0;
            outputAudioMixerGroup?.audioMixer?.GetFloat(outputAudioMixerGroup.name, out db);
            Console.WriteLine($"AudioSource.Play: {clip?.name} at volume {volume} through {outputAudioMixerGroup?.name} at {db} dB");
        }
    }

    namespace Audio
    {
        public class AudioMixer : Object
        {
            readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
            /// <summary>
            /// Stores any name and returns true; Unity returns false for a parameter the mixer does
            /// not expose.
            /// </summary>
            public bool SetFloat(string name, float value) { exposed[name] = value; return true; }
            public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
        }

        public class AudioMixerGroup : Object
        {
            public AudioMixer audioMixer;
        }
    }

    namespace Rendering
    {
        public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    }
}
