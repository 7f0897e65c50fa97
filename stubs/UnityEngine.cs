// Stand-in for the Unity engine, not the engine itself: only the members that src/, the example and
// the tests call. Nothing is drawn; the host (example/) calls Start and Update and sets keys and time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		private static readonly List<GameObject> all = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		private readonly List<GameObject> children = new List<GameObject>();
		public string name;

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			all.Add(this);
			parent?.children.Add(this);
		}

		// The newest object of that name, so a scene built later hides an older one.
		public static GameObject Find(string name) => all.FindLast(o => o.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		// The object's own components first, then its children's in the order they were made.
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

		// Calls the method, private or not, on each script of the object, as the engine calls Start or Update.
		public void SendMessage(string methodName)
		{
			foreach (Component component in components)
			{
				component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float depth;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		// The last state played, for the host to read.
		public string state;

		public void Play(string stateName) => state = stateName;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		// The key that the host holds down for one frame, or null.
		public static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class LayerMask
	{
		// Unity's built-in layers, and the project's own ARPlayer as user layer 8.
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ARPlayer" };

		public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
	}

	public static class Application
	{
		// The host listens to this and ends.
		public static event Action quitting;

		public static void Quit() => quitting?.Invoke();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
