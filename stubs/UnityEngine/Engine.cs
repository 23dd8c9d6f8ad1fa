// A stand-in for the Unity engine, not the engine: the frame loop, the clock, the input that the host
// sets each frame, the screen, PlayerPrefs in memory, and plain placeholders for what can't be had
// here (drawing, sound), which write what they would do to the console.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The engine's own part: the host builds the scene, sets the input and calls Frame.
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();

		internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();

		static int fixedSteps;

		// An empty scene, the clock at zero, no input and no saved settings: a fresh start.
		public static void Reset()
		{
			scene.Clear();
			starting.Clear();
			Time.frameCount = fixedSteps = 0;
			Time.time = 0;
			Input.mousePosition = Vector3.zero;
			Input.held = Input.wasHeld = false;
			PlayerPrefs.values.Clear();
			Application.targetFrameRate = -1;
		}

		// Awake then Start for the behaviours added since the last frame; the fixed steps due, each
		// FixedUpdate then the rigidbodies; then Update, LateUpdate, OnGUI and OnDrawGizmos.
		public static void Frame()
		{
			List<MonoBehaviour> added = new List<MonoBehaviour>(starting);
			starting.Clear();
			Send(added, "Awake");
			Send(added, "Start");
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			while ((fixedSteps + 1) * (double)Time.fixedDeltaTime <= Time.frameCount * (double)Time.deltaTime + 1e-6)
			{
				fixedSteps++;
				Send(Behaviours(), "FixedUpdate");
				foreach (GameObject found in scene.ToArray())
				{
					found.rigidbody?.Step(Time.fixedDeltaTime);
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI", "OnDrawGizmos" })
			{
				Send(Behaviours(), message);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject found in scene)
			{
				foreach (Component component in found.Components)
				{
					if (component is MonoBehaviour)
					{
						behaviours.Add(component as MonoBehaviour);
					}
				}
			}
			return behaviours;
		}

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (method != null && behaviour.enabled && scene.Contains(behaviour.gameObject))
				{
					method.Invoke(behaviour, null);
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static int frameCount { get; internal set; }

		public static readonly float deltaTime = 1f / 60;

		internal static readonly float fixedDeltaTime = 0.02f;
	}

	public enum TouchPhase
	{
		Moved
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }

		internal static bool held;

		internal static bool wasHeld;

		static Vector3 move;

		// No touch screen here.
		public static int touchCount => 0;

		// The host's part: where the pointer is this frame, in pixels from the bottom left, and
		// whether the button is held.
		public static void Set(float x, float y, bool button)
		{
			Vector3 position = new Vector3(x, y);
			move = position - mousePosition;
			mousePosition = position;
			wasHeld = held;
			held = button;
		}

		public static bool GetMouseButton(int button) => held;

		public static bool GetMouseButtonDown(int button) => held && !wasHeld;

		public static bool GetMouseButtonUp(int button) => wasHeld && !held;

		// "Mouse X" or "Mouse Y": the pointer's move this frame in pixels, times 0.1.
		public static float GetAxis(string axisName) => (axisName == "Mouse X" ? move.x : move.y) * 0.1f;

		public static Touch GetTouch(int index) => default(Touch);
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static int targetFrameRate = -1;
	}

	public static class Screen
	{
		public static int width = 1024;

		public static int height = 768;
	}

	// Kept in memory; a missing key reads 0, 0f or "".
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T empty) => values.TryGetValue(key, out object value) && value is T ? (T)value : empty;

		public static int GetInt(string key) => Get(key, 0);

		public static float GetFloat(string key) => Get(key, 0f);

		public static string GetString(string key) => Get(key, "");

		public static void SetInt(string key, int value) => values[key] = value;

		public static void SetString(string key, string value) => values[key] = value;
	}

	// Draws nothing here.
	public static class GUI
	{
		public static Matrix4x4 matrix => default(Matrix4x4);

		public static bool Button(Rect position, string text, GUIStyle style) => false;

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public class GUIStyle
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	// No sound device here: a clip played is written to the console.
	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("AudioSource.PlayClipAtPoint " + clip?.name + " " + position + " " + volume);
		}
	}

	// No renderer here: a line drawn is written to the console.
	public static class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
			Console.WriteLine("Debug.DrawLine " + start + " " + end + " " + color);
		}

		public static void DrawRay(Vector3 start, Vector3 direction, Color color)
		{
			Console.WriteLine("Debug.DrawRay " + start + " " + direction + " " + color);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
			Console.WriteLine("Gizmos.DrawRay " + from + " " + direction + " " + color);
		}
	}
}
