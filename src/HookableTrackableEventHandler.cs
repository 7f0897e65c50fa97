using System;
using UnityEngine;
using Vuforia;

/// <summary>
/// Hands a marker's tracking on as events: found when it comes into view, lost when it goes out.
/// tiempo is the seconds since the marker's previous change of view, 0 on its first found; nombre is
/// the marker's GameObject name.
/// </summary>
public class HookableTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public event Action<TrackableBehaviour, float, string> EventTrackableFound;
	public event Action<TrackableBehaviour, float, string> EventTrackableLost;

	private TrackableBehaviour mTrackableBehaviour;
	private float tiempoCambio = -1;

	private void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		mTrackableBehaviour.RegisterTrackableEventHandler(this);
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		bool visto = newStatus != TrackableBehaviour.Status.NOT_FOUND;
		// DETECTED, TRACKED and EXTENDED_TRACKED are all in view: a move between them changes nothing.
		if (visto == (previousStatus != TrackableBehaviour.Status.NOT_FOUND))
		{
			return;
		}
		float tiempo = tiempoCambio < 0 ? 0 : Time.time - tiempoCambio;
		tiempoCambio = Time.time;
		(visto ? EventTrackableFound : EventTrackableLost)?.Invoke(mTrackableBehaviour, tiempo, gameObject.name);
	}
}
