// One test a job, through the scene as the example builds it, then the rules that the jobs rest on.
// The engine's clock and keys are static, so the tests stay in one class and run one at a time.
using System;
using UnityEngine;
using Vuforia;
using Xunit;
using static Vuforia.VideoPlayerHelper.MediaState;

public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a fresh scene, while Time,
	/// Input and Application stay static across tests.
	/// </summary>
	private readonly Scene scene = new Scene();
	private readonly VideoPlayerPlayableController a;
	private readonly VideoPlayerController panel;
	private readonly TrackableBehaviour marker;

	public JobTests()
	{
		a = scene.planes["A"];
		panel = a.VPlayerController;
		marker = a.eventHandler.GetComponent<TrackableBehaviour>();
		scene.Start();
	}

	/// <summary>
	/// A zero-second frame follows each press, so Update reacts to one button before the next
	/// without moving any video.
	/// </summary>
	private void Press(params Action[] buttons)
	{
		foreach (Action button in buttons)
		{
			button();
			scene.Frame(0);
		}
	}

	private void AssertVideos(VideoPlayerHelper.MediaState state, float position)
	{
		foreach (VideoPlaybackBehaviour video in a.videos)
		{
			Assert.Equal((state, position), (video.CurrentState, video.VideoPlayer.GetCurrentPosition()));
		}
	}

	private void AssertCameras(int mask, float depth, bool fullScreenOn)
	{
		Assert.Equal((mask, depth, fullScreenOn), (scene.ARcamera.cullingMask, scene.ARcamera.depth, scene.fullScreenCamera.enabled));
	}

	[Fact]
	public void BackKeyAndTapQuit()
	{
		int quits = 0;
		Application.quitting += () => quits++;
		Input.keyDown = KeyCode.Escape;
		scene.Frame(0);
		scene.exit.SendMessage("OnMouseDown");
		Assert.Equal(2, quits);
	}

	[Fact]
	public void EndOfVideoRewindsAndStops()
	{
		Press(panel.PlayPause);
		// Eleven seconds pass the default 10-second length; the plane's videos are expected
		// rewound to 0 and paused, and the panel back to Stopped.
		scene.Frame(11);
		AssertVideos(PAUSED, 0);
		Assert.Equal((false, true, "Stopped"), (panel.isPlaying, panel.isStopped, panel.anim.state));
	}

	[Fact]
	public void PlayPausesResumesAndRestartsAfterStop()
	{
		Press(panel.PlayPause);
		AssertVideos(PLAYING, 0);
		scene.Frame(2);
		Press(panel.PlayPause);
		scene.Frame(1);
		AssertVideos(PAUSED, 2);
		Press(panel.PlayPause);
		AssertVideos(PLAYING, 2);
		Press(panel.Stop, panel.PlayPause);
		AssertVideos(PLAYING, 0);
	}

	[Fact]
	public void StopPausesAllHidesThePlaneAndResetsCameras()
	{
		// Stop in full screen also pauses the full-screen movie and restores the default cameras:
		// mask -1, depth 1, full-screen camera off.
		Press(panel.PlayPause, panel.FullScreen, panel.Stop);
		AssertVideos(PAUSED, 0);
		Assert.Equal(PAUSED, a.fullScreenMovie.CurrentState);
		Assert.Equal("NoShowPlane", a.vidPlaneController.state);
		AssertCameras(-1, 1, false);
		Assert.Equal((false, true, false, false), (panel.isPlaying, panel.isStopped, panel.isFullScreen, panel.isOnTheFloor));
		// Once the plane is flipped onto the floor, Stop plays NoShow instead of NoShowPlane.
		Press(panel.Flip, panel.Stop);
		Assert.Equal("NoShow", a.vidPlaneController.state);
	}

	[Fact]
	public void FullScreenCarriesThePositionBothWays()
	{
		Press(panel.PlayPause);
		scene.Frame(2);
		Press(panel.FullScreen);
		Assert.Equal((PLAYING, 2f), (a.fullScreenMovie.CurrentState, a.fullScreenMovie.VideoPlayer.GetCurrentPosition()));
		// 1 << 8 is ARPlayer in the LayerMask stub; after 2 s on the plane the movie starts at 2,
		// and one more second brings the plane videos back at 3.
		AssertCameras(1 << 8, 3, true);
		scene.Frame(1);
		Press(panel.FullScreen);
		AssertVideos(PLAYING, 3);
		AssertCameras(-1, 1, false);
		// Paused, then into full screen and out again, the plane's animator must run at speed 1.
		Press(panel.PlayPause, panel.FullScreen, panel.FullScreen);
		Assert.Equal(1f, a.vidPlaneController.speed);
	}

	[Fact]
	public void FlipTogglesThePoseButNotInFullScreen()
	{
		Press(panel.Flip);
		Assert.Equal(("ShowPlane", true), (a.vidPlaneController.state, panel.isOnTheFloor));
		// The first Flip sets the plane upright again; the Flip in full screen changes nothing.
		Press(panel.Flip, panel.FullScreen, panel.Flip);
		Assert.Equal(("ShowIni", false), (a.vidPlaneController.state, panel.isOnTheFloor));
	}

	[Fact]
	public void MarkerLostStopsAndFoundAfterASecondStopsAgain()
	{
		scene.Frame(5);
		// The marker's first sight plays no plane state; DETECTED to TRACKED stays in view and
		// raises nothing.
		Press(() => marker.SetStatus(TrackableBehaviour.Status.DETECTED));
		Assert.Null(a.vidPlaneController.state);
		Press(panel.PlayPause);
		scene.Frame(2);
		Press(() => marker.SetStatus(TrackableBehaviour.Status.TRACKED));
		AssertVideos(PLAYING, 2);
		Press(() => marker.SetStatus(TrackableBehaviour.Status.NOT_FOUND));
		AssertVideos(PAUSED, 2);
		Assert.Equal(("trackablelost", "Stopped"), (a.vidPlaneController.state, panel.anim.state));
		Press(panel.PlayPause);
		scene.Frame(2);
		// Found again two seconds after the loss, the videos stay paused at 2 and the plane on
		// trackablelost.
		Press(() => marker.SetStatus(TrackableBehaviour.Status.TRACKED));
		AssertVideos(PAUSED, 2);
		Assert.Equal("trackablelost", a.vidPlaneController.state);
	}

	[Fact]
	public void PausingFreezesOnlyAnUprightPlane()
	{
		Action[] buttons = { panel.PlayPause, panel.PlayPause, panel.Flip, panel.PlayPause, panel.PlayPause, panel.Flip, panel.PlayPause, panel.PlayPause, panel.PlayPause, panel.PlayPause, panel.Stop };
		// Speed after each press: 0 only when pausing upright; a pause while on the floor keeps 1.
		float[] speeds = { 1, 0, 1, 1, 1, 1, 1, 0, 1, 0, 1 };
		for (int i = 0; i < buttons.Length; i++)
		{
			Press(buttons[i]);
			Assert.Equal(speeds[i], a.vidPlaneController.speed);
		}
	}

	[Fact]
	public void WithoutAnEventHandlerTheControllerListensToNothing()
	{
		Scene other = new Scene();
		VideoPlayerPlayableController b = other.planes["B"];
		// With the handler cleared before Start, PlayPause is expected to leave the video READY.
		b.eventHandler = null;
		other.Start();
		b.VPlayerController.PlayPause();
		Assert.Equal(READY, b.videos[0].CurrentState);
	}
}
