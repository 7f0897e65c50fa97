using System;
using UnityEngine;

/// <summary>
/// The on-screen button panel of one marker. Each button raises its event with the current flags and
/// then shows the panel's state; VideoPlayerPlayableController sets the flags after acting.
/// </summary>
public class VideoPlayerController : MonoBehaviour
{
	public Animator anim;

	public bool isPlaying;
	public bool isStopped = true;
	public bool isFullScreen;
	public bool isOnTheFloor;

	public event Action<bool> EventPlayed;
	public event Action<bool, bool, bool> EventStopped;
	public event Action<bool> EventFScreened;
	public event Action<bool> EventFlipped;

	public void PlayPause()
	{
		EventPlayed?.Invoke(isPlaying);
		anim.Play(EvaluateState());
	}

	public void Stop()
	{
		EventStopped?.Invoke(isPlaying, isFullScreen, isOnTheFloor);
		anim.Play(EvaluateState());
	}

	public void FullScreen()
	{
		EventFScreened?.Invoke(isFullScreen);
		anim.Play(EvaluateState());
	}

	public void Flip()
	{
		EventFlipped?.Invoke(isOnTheFloor);
		anim.Play(EvaluateState());
	}

	public string EvaluateState()
	{
		if (isStopped)
		{
			return "Stopped";
		}
		return isPlaying ? "Playing" : "Paused";
	}
}
