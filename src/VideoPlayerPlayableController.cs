/*
 * Keeps two AR video players, a full-screen movie, two cameras and a plane Animator in step for
 * one tracked target. Button events from VPlayerController and found/lost events from the
 * trackable handler run handlers that pause, play or seek the players, switch cameras and rewrite
 * the shared flags isPlaying, isStopped, isFullScreen and isOnTheFloor on VPlayerController.
 * Several handlers then replay the state chosen by EvaluateState. Start must run before any event
 * arrives. Update rewinds the players to a stopped state when playback ends.
 */
using UnityEngine;
using Vuforia;

public class VideoPlayerPlayableController : MonoBehaviour 
{	
	public HookableTrackableEventHandler eventHandler;
	public VideoPlayerController VPlayerController;
	public Animator vidPlaneController;
	
	public VideoPlaybackBehaviour[] videos ;
	public VideoPlaybackBehaviour  fullScreenMovie;
	
	public Camera fullScreenCamera;
	public Camera ARcamera;
	private float tiempoPausa;
	
	/// <summary>
	/// Name passed by the previous found or lost event, used to reach that object's controller.
	/// </summary>
	private string lastMark;

	private bool isFirstTime=true;
	
	private void Start()
	{
		// The VPlayerController events are subscribed only inside this check, so without an
		// eventHandler no button press reaches these handlers.
		if (eventHandler != null)
		{
			eventHandler.EventTrackableFound += this.EventTrackableFound;
			eventHandler.EventTrackableLost +=this.EventTrackableLost;
			
			VPlayerController.EventPlayed += this.HandleEventPlayed;
			VPlayerController.EventStopped += this.HandleEventStopped;
			VPlayerController.EventFScreened += this.HandleEventFScreened;
			VPlayerController.EventFlipped += this.HandleEventFlipped;
		}
		VPlayerController.anim.Play(VPlayerController.EvaluateState());
		// Overwrites any inspector value with the child players in hierarchy order; the handlers
		// index slots 0 and 1, so at least two are needed.
		videos = GetComponentsInChildren<VideoPlaybackBehaviour>();

	}


	/// <summary>
	/// Moves the plane between floor and start pose, and only outside full screen. Speed is reset
	/// from 0 because pausing in HandleEventPlayed freezes the plane animator.
	/// </summary>
	private void HandleEventFlipped (bool obj)
	{
		if (!VPlayerController.isFullScreen)
		{
			if (!VPlayerController.isOnTheFloor)
			{
				if (vidPlaneController.speed == 0)
				{
					vidPlaneController.speed = 1;
				}
				vidPlaneController.Play("ShowPlane");
				VPlayerController.isOnTheFloor = true;
			}
			else
			{
				if (vidPlaneController.speed == 0)
				{
					vidPlaneController.speed = 1;
				}
				vidPlaneController.Play("ShowIni");
				VPlayerController.isOnTheFloor = false;
			}
		}
	}

	/// <summary>
	/// When entering full screen from a stop, the movie starts at 0; otherwise it resumes at the AR
	/// player's position.
	/// </summary>
	private void HandleEventFScreened(bool obj)
	{
		if(!VPlayerController.isFullScreen)
		{
			if (VPlayerController.isStopped)
			{
				// Shifting 1 by the layer index gives a mask with only that bit set (layer 8 gives
				// 256), so the AR camera renders just that layer. Depth 3 draws it after cameras
				// of lower depth.
				ARcamera.cullingMask = 1 << LayerMask.NameToLayer("ARPlayer");
				ARcamera.depth = 3;
				fullScreenMovie.VideoPlayer.Play(false, 0f);
				fullScreenCamera.GetComponent<Camera>().enabled = true;
				VPlayerController.isPlaying=true;
				VPlayerController.isFullScreen=true;
				VPlayerController.isStopped=false;
			}
			else
			{
				videos[0].VideoPlayer.Pause();
				videos[1].VideoPlayer.Pause();
				ARcamera.cullingMask = 1 << LayerMask.NameToLayer("ARPlayer");
				ARcamera.depth = 3;
				fullScreenCamera.GetComponent<Camera>().enabled = true;
				fullScreenMovie.VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
				VPlayerController.isPlaying=true;
				VPlayerController.isStopped=false;
				VPlayerController.isFullScreen=true;

			}
			
		}
		else
		{
			if(VPlayerController.isPlaying)
			{
				fullScreenMovie.VideoPlayer.Pause();
				// videos[1] takes videos[0]'s position, which the line above has just set, so both
				// players resume at the full-screen movie's position.
				videos[0].VideoPlayer.Play(false, fullScreenMovie.VideoPlayer.GetCurrentPosition());
				videos[1].VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
				
				// A mask of -1 has every bit set, so all layers render again.
				ARcamera.cullingMask = -1;
				ARcamera.depth = 1;
				
				vidPlaneController.speed = 1;
				vidPlaneController.Play("ShowIni");
				
				fullScreenCamera.GetComponent<Camera>().enabled = false;
				VPlayerController.isFullScreen = false;
				VPlayerController.isOnTheFloor = false;
				VPlayerController.isPlaying = true;

			}
			else
			{
				ARcamera.cullingMask = -1;
				ARcamera.depth = 1;

				fullScreenCamera.GetComponent<Camera>().enabled = false;
				VPlayerController.isFullScreen = false;
				VPlayerController.isPlaying = false;

			}
		}
	}

	/// <summary>
	/// Chooses the hide animation by where the plane currently is, then resets every flag to the
	/// stopped state.
	/// </summary>
	private void HandleEventStopped(bool arg1, bool arg2, bool arg3)
	{
		videos[0].VideoPlayer.Pause();
		videos[1].VideoPlayer.Pause();
		fullScreenMovie.VideoPlayer.Pause();
		if (!VPlayerController.isOnTheFloor)
		{
			if (vidPlaneController.speed == 0)
			{
				vidPlaneController.speed = 1;
			}
			vidPlaneController.Play("NoShowPlane");
		}
		else
		{
			if (vidPlaneController.speed == 0)
			{
				vidPlaneController.speed = 1;
			}
			vidPlaneController.Play("NoShow");
		}
		
		ARcamera.depth = 1;
		ARcamera.cullingMask = -1;
		fullScreenCamera.GetComponent<Camera>().enabled = false;
		VPlayerController.anim.Play(VPlayerController.EvaluateState());
		VPlayerController.isFullScreen = false;
		VPlayerController.isOnTheFloor = false;
		VPlayerController.isPlaying = false;
		VPlayerController.isStopped = true;
		UnityEngine.Debug.Log("onStop");
	}

	/// <summary>
	/// The argument is the state before the press: true pauses the visible player, false resumes or
	/// restarts it.
	/// </summary>
	private void HandleEventPlayed(bool playing)
	{
		if (playing)
		{
			if(!VPlayerController.isFullScreen)
			{
				videos[0].VideoPlayer.Pause();
				videos[1].VideoPlayer.Pause();

				VPlayerController.isPlaying = false;
				if (!VPlayerController.isOnTheFloor)
				{
					// A speed of 0 freezes the plane animation while paused; the flip, stop and
					// resume paths set it back to 1.
					vidPlaneController.speed = 0;
				}
				UnityEngine.Debug.Log("!playing!onFS");
			}
			else
			{
				fullScreenMovie.VideoPlayer.Pause();
				VPlayerController.isPlaying = false;
				UnityEngine.Debug.Log("!playing+onFS");
			}
		}
		else
		{
			if (!VPlayerController.isStopped)
			{
				if(!VPlayerController.isFullScreen)
				{
					// Both players resume at videos[0]'s position, which keeps them in step.
					videos[0].VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
					videos[1].VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
					vidPlaneController.speed = 1;
					VPlayerController.isPlaying = true;
					VPlayerController.isStopped = false;
					UnityEngine.Debug.Log("!playing+!onFS+!onStop");
				}
				else
				{
					fullScreenMovie.VideoPlayer.Play(false, fullScreenMovie.VideoPlayer.GetCurrentPosition());
					VPlayerController.isPlaying = true;
					VPlayerController.isStopped = false;
					UnityEngine.Debug.Log("!playing+onFS+!onStop");
				}
			}
			else
			{
				if (VPlayerController.isStopped)
				{
					if(!VPlayerController.isFullScreen)
					{
						// After a stop or the end of playback, both players rewind to 0 and the
						// plane returns to its start pose.
						videos[0].VideoPlayer.SeekTo(0);
						videos[1].VideoPlayer.SeekTo(0);
						videos[0].VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
						videos[1].VideoPlayer.Play(false, videos[0].VideoPlayer.GetCurrentPosition());
						vidPlaneController.speed = 1;
						vidPlaneController.Play("ShowIni");
						VPlayerController.isOnTheFloor = false;
						UnityEngine.Debug.Log("!playing+!onFS+onStop");
						VPlayerController.isPlaying = true;
						VPlayerController.isStopped = false;
						UnityEngine.Debug.Log("arreglado!");
					}
					else
					{
						fullScreenMovie.VideoPlayer.SeekTo(0);
						fullScreenMovie.VideoPlayer.Play(false, fullScreenMovie.VideoPlayer.GetCurrentPosition());
						VPlayerController.isPlaying = true;
						VPlayerController.isStopped = false;
						UnityEngine.Debug.Log("!playing+onFS+onStop");
					}
				}
				
			}

		}
	}

	private void EventTrackableFound(TrackableBehaviour arg1,float tiempo,string nombre)
	{
		
		// When the found event reports a time above 1, this controller is stopped, and so is the
		// one under the object named by lastMark.
		if(tiempo>1)
		{
			StopOnTrackableLost();
			VideoPlayerPlayableController VPC2 = GameObject.Find(lastMark).GetComponentInChildren<VideoPlayerPlayableController>();
			VPC2.StopOnTrackableLost();
		}
		
		lastMark = nombre;
		VPlayerController.anim.Play(VPlayerController.EvaluateState());
	}

	private void EventTrackableLost(TrackableBehaviour arg1,float tiempo,string nombre)
	{	
		
		StopOnTrackableLost();
		lastMark = nombre;
		VPlayerController.anim.Play(VPlayerController.EvaluateState());
	}
	
	private void Update()
	{
		// Once videos[0] reaches its end, both players are rewound and paused. isStopped makes the
		// next play press take the restart path.
		if (videos[0].CurrentState==VideoPlayerHelper.MediaState.REACHED_END)
		{
			videos[0].VideoPlayer.SeekTo(0);
			videos[1].VideoPlayer.SeekTo(0);
			videos[0].VideoPlayer.Pause();
			videos[1].VideoPlayer.Pause();
			VPlayerController.isPlaying=false;
			VPlayerController.isStopped=true;
			VPlayerController.anim.Play(VPlayerController.EvaluateState());
		}
	}

	/// <summary>
	/// Works like HandleEventStopped, except both branches play the same animation. It is public so
	/// another instance can call it, as EventTrackableFound does.
	/// </summary>
	public void StopOnTrackableLost()
	{
		videos[0].VideoPlayer.Pause();
		videos[1].VideoPlayer.Pause();
		fullScreenMovie.VideoPlayer.Pause();
		if (!VPlayerController.isOnTheFloor)
		{
			if (vidPlaneController.speed == 0)
			{
				vidPlaneController.speed = 1;
			}
			vidPlaneController.Play("trackablelost");
		}
		else
		{
			if (vidPlaneController.speed == 0)
			{
				vidPlaneController.speed = 1;
			}
			vidPlaneController.Play("trackablelost");
		}
		
		ARcamera.depth = 1;
		ARcamera.cullingMask = -1;
		fullScreenCamera.GetComponent<Camera>().enabled = false;
		VPlayerController.anim.Play(VPlayerController.EvaluateState());
		VPlayerController.isFullScreen = false;
		VPlayerController.isOnTheFloor = false;
		VPlayerController.isPlaying = false;
		VPlayerController.isStopped = true;

	}



}
