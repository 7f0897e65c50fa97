// The scene as the Unity editor would hold it, built in code, with each script's fields set as the
// inspector would. The example and the tests both build it here.
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class Scene
{
	private readonly List<GameObject> objects = new List<GameObject>();
	public readonly Dictionary<string, VideoPlayerPlayableController> planes = new Dictionary<string, VideoPlayerPlayableController>();
	public readonly Camera ARcamera;
	public readonly Camera fullScreenCamera;
	public readonly GameObject exit;

	public Scene()
	{
		ARcamera = Make("ARCamera", null).AddComponent<Camera>();
		ARcamera.depth = 1;
		fullScreenCamera = Make("FullScreenCamera", null).AddComponent<Camera>();
		fullScreenCamera.enabled = false;
		exit = Make("Exit", null);
		exit.AddComponent<ExitOnBackButton>();
		foreach (string nombre in new[] { "A", "B" })
		{
			GameObject marker = Make(nombre, null);
			marker.AddComponent<TrackableBehaviour>();
			GameObject plane = Make(nombre + " plane", marker);
			VideoPlayerPlayableController controller = plane.AddComponent<VideoPlayerPlayableController>();
			controller.eventHandler = marker.AddComponent<HookableTrackableEventHandler>();
			controller.vidPlaneController = plane.AddComponent<Animator>();
			Make(nombre + " video 1", plane).AddComponent<VideoPlaybackBehaviour>();
			Make(nombre + " video 2", plane).AddComponent<VideoPlaybackBehaviour>();
			controller.fullScreenMovie = Make(nombre + " full-screen movie", marker).AddComponent<VideoPlaybackBehaviour>();
			GameObject panel = Make(nombre + " panel", marker);
			controller.VPlayerController = panel.AddComponent<VideoPlayerController>();
			controller.VPlayerController.anim = panel.AddComponent<Animator>();
			controller.ARcamera = ARcamera;
			controller.fullScreenCamera = fullScreenCamera;
			planes[nombre] = controller;
		}
	}

	private GameObject Make(string nombre, GameObject parent)
	{
		GameObject o = new GameObject(nombre, parent);
		objects.Add(o);
		return o;
	}

	public void Start()
	{
		foreach (GameObject o in objects)
		{
			o.SendMessage("Start");
		}
	}

	// One frame: time advances, every object's Update runs, children before their parents so that a
	// plane sees its videos' end in the same frame, and a held key is released.
	public void Frame(float seconds)
	{
		Time.deltaTime = seconds;
		Time.time += seconds;
		for (int i = objects.Count - 1; i >= 0; i--)
		{
			objects[i].SendMessage("Update");
		}
		Input.keyDown = null;
	}
}
