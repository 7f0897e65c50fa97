// Stand-in for Vuforia, not Vuforia itself: the host sets a marker's status in place of the camera,
// and the video player is only a clock (its state and position). Nothing decodes or draws a video.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NOT_FOUND,
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		private Status status = Status.NOT_FOUND;

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

		// Called by the host in place of the camera; each registered handler hears the change.
		public void SetStatus(Status newStatus)
		{
			Status previousStatus = status;
			status = newStatus;
			foreach (ITrackableEventHandler handler in handlers)
			{
				handler.OnTrackableStateChanged(previousStatus, newStatus);
			}
		}
	}

	public class VideoPlayerHelper
	{
		public enum MediaState
		{
			REACHED_END,
			PAUSED,
			PLAYING,
			READY
		}

		internal MediaState state = MediaState.READY;
		internal float position;

		public void Play(bool fullScreen, float seekPosition)
		{
			position = seekPosition;
			state = MediaState.PLAYING;
		}

		public void Pause() => state = MediaState.PAUSED;

		public void SeekTo(float position) => this.position = position;

		public float GetCurrentPosition() => position;
	}

	public class VideoPlaybackBehaviour : MonoBehaviour
	{
		// The video's length in seconds; the host may set it.
		public float length = 10;

		public VideoPlayerHelper VideoPlayer { get; } = new VideoPlayerHelper();

		public VideoPlayerHelper.MediaState CurrentState => VideoPlayer.state;

		private void Update()
		{
			if (VideoPlayer.state == VideoPlayerHelper.MediaState.PLAYING)
			{
				VideoPlayer.position = Math.Min(VideoPlayer.position + Time.deltaTime, length);
				if (VideoPlayer.position >= length)
				{
					VideoPlayer.state = VideoPlayerHelper.MediaState.REACHED_END;
				}
			}
		}
	}
}
