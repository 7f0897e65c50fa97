// Does the engine's part: builds the scene, calls Start once, then reads one command a line, runs one
// frame after each and prints the state.
using System;
using System.Globalization;
using UnityEngine;
using Vuforia;

// Parsing and printing use the invariant culture, so "wait 1.5" parses and positions print with a
// dot whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
bool quit = false;
// Application.Quit, raised by the back key or a tap on Exit, only sets this flag; the loop checks
// it before reading the next line.
Application.quitting += () => quit = true;
scene.Start();
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
	{
		continue;
	}
	// A missing argument becomes empty text, which matches no marker name, so a marker command
	// without a name is reported as unknown.
	string arg = words.Length > 1 ? words[1] : "";
	float seconds = 0;
	VideoPlayerPlayableController plane = null;
	// Marker commands whose name is not a key of scene.planes fail here, before any frame runs or
	// any state is printed.
	if (words[0] is "found" or "lost" or "play" or "stop" or "fullscreen" or "flip" && !scene.planes.TryGetValue(arg, out plane))
	{
		Console.WriteLine("unknown marker: " + arg);
		continue;
	}
	switch (words[0])
	{
		case "found": plane.eventHandler.GetComponent<TrackableBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED); break;
		case "lost": plane.eventHandler.GetComponent<TrackableBehaviour>().SetStatus(TrackableBehaviour.Status.NOT_FOUND); break;
		case "play": plane.VPlayerController.PlayPause(); break;
		case "stop": plane.VPlayerController.Stop(); break;
		case "fullscreen": plane.VPlayerController.FullScreen(); break;
		case "flip": plane.VPlayerController.Flip(); break;
		// Only a number that parses takes this case, so "wait x" falls to default; "wait 2" then
		// runs a two-second frame, moving a playing video 2 s, capped at its length.
		case "wait" when float.TryParse(arg, out seconds): break;
		case "back": Input.keyDown = KeyCode.Escape; break;
		case "tap": scene.exit.SendMessage("OnMouseDown"); break;
		default: Console.WriteLine("unknown command: " + line); continue;
	}
	// Every other accepted command leaves seconds at 0, so scripts react without any clock moving.
	scene.Frame(seconds);
	foreach (var (nombre, p) in scene.planes)
	{
		VideoPlayerController panel = p.VPlayerController;
		Console.Write($"{nombre}: panel {panel.anim.state}, plane {p.vidPlaneController.state ?? "-"} speed {p.vidPlaneController.speed}, isPlaying {panel.isPlaying} isStopped {panel.isStopped} isFullScreen {panel.isFullScreen} isOnTheFloor {panel.isOnTheFloor}");
		foreach (VideoPlaybackBehaviour video in new[] { p.videos[0], p.videos[1], p.fullScreenMovie })
		{
			Console.Write($", {video.gameObject.name} {video.CurrentState} {video.VideoPlayer.GetCurrentPosition():0.##}");
		}
		Console.WriteLine();
	}
	Console.WriteLine($"cameras: AR mask {scene.ARcamera.cullingMask} depth {scene.ARcamera.depth}, full screen {(scene.fullScreenCamera.enabled ? "on" : "off")}");
}
Console.WriteLine(quit ? "Application.Quit was called: the program ends." : "End of input: the program ends.");
