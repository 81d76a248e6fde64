/*
 * Shows only the GameObject that matches the latest escape room lifecycle message and deactivates
 * the other four. Each handler passes its object to SetState, which compares it against every
 * slot. Unassigned slots are skipped.
 */
using UnityEngine;

public class GameStateShower : MonoBehaviour, IEscapeRoomCore
{
	public GameObject completedState;
	public GameObject failedState;
	public GameObject pausedState;
	public GameObject resetState;
	public GameObject startState;
	public void OnEscapeRoomCompleted()
	{
		SetState (completedState);
	}

	public void OnEscapeRoomFailed()
	{
		SetState (failedState);
	}

	public void OnEscapeRoomPause()
	{
		SetState (pausedState);
	}

	public void OnEscapeRoomReset()
	{
		SetState (resetState);
	}

	public void OnEscapeRoomStart()
	{
		SetState (startState);
	}

	void SetState(GameObject state){
		SetState(completedState, state);
		SetState(failedState, state);
		SetState(pausedState, state);
		SetState(resetState, state);
		SetState(startState, state);
	}
	/// <summary>
	/// A null slot is left alone. Otherwise the object is active only if it is the one chosen, so
	/// assigning one object to two slots turns it on for both states.
	/// </summary>
	void SetState(GameObject toSet, GameObject toCompare){
		if (toSet == null)
			return;
		toSet.SetActive (toSet == toCompare);
	}
}
