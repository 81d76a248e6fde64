/*
 * Turns a press on the button into an AR camera capture session with sound, shake and vibration
 * cues. A press starts capture on every camera device and plays the start cue after
 * showCameraDelay. A release stops capture, but no sooner than pressHoldTimer after the press. The
 * override methods hold the scanner on and make press and release do nothing until
 * DisableScannerOverride is called.
 */
using UnityEngine;
using EasyAR;

public class ScanButton : MonoBehaviour, IEscapeRoomCore
{
	public AudioClip onPress;
	public AudioClip onStart;
	public AudioClip onStop;
	public UnityEngine.Events.UnityEvent onPressButton;
	public UnityEngine.Events.UnityEvent onStartCapture;
	public UnityEngine.Events.UnityEvent onStopCapture;
	public float showCameraDelay = .75f;
	public float pressHoldTimer = 1.2f;

	private bool started = false;
	private bool active = false;
	private bool overrided = false;
	private float clickTime;
	
	// Update is called once per frame
	void Update ()
	{
		if (!this.started)
		{
			// Runs once on the first frame; the scanner is not active yet, so any stop it
			// schedules does nothing.
			this.OnMouseExit();
			this.started = true;
		}
	}

	public void EnableScannerOverride()
	{
		this.overrided = true;
		this.CancelInvoke("disableScanner");
		this.enableScanner();
	}

	public void DisableScannerOverride()
	{
		this.overrided = false;
		this.disableScanner();
	}
	
	// Capture scanner when pressed
	public void OnMouseClick()
	{
		if (overrided)
		{
			return;
		}

		this.CancelInvoke("disableScanner");
		// Kept from the first press while the scanner is still active, so pressing again during a
		// pending stop does not extend the hold.
		if (!active)
		{
			this.clickTime = Time.time;
		}
		this.enableScanner();
	}

	// Disable scanner when released
	public void OnMouseExit()
	{
		if (overrided)
		{
			return;
		}

		this.CancelInvoke("disableScanner");
		// With pressHoldTimer 1.2: a press at t=10 and a release at t=10.5 schedule the stop 0.7 s
		// later, while a release at t=11.5 stops at once.
		if (Time.time - this.clickTime < this.pressHoldTimer)
		{
			this.Invoke("disableScanner", this.pressHoldTimer - (Time.time - this.clickTime));
		}
		else
		{
			this.disableScanner();
		}
	}

	private void enableScanner()
	{
		if (this.active)
		{
			return;
		}
		this.active = true;
		this.CancelInvoke();
		SFXManager.Play(this.onPress, 1);
		this.Invoke(nameof(enableScannerDelayed), this.showCameraDelay);
		this.onPressButton.Invoke();
		foreach (CameraDeviceBaseBehaviour CameraDeviceBehaviour in ARBuilder.Instance.CameraDeviceBehaviours)
		{
			CameraDeviceBehaviour.StartCapture();
		}
	}

	private void enableScannerDelayed()
	{
		SFXManager.Play(this.onStart, 1);
		EffectsManager.Get().ShakeAllCustom(0.2f);
		EffectsManager.Get().VibrateTiny();
		this.onStartCapture.Invoke();
	}

	private void disableScanner()
	{
		if (!this.active)
		{
			return;
		}
		this.active = false;
		// Also cancels a pending enableScannerDelayed, so the start cue can't play after a stop.
		this.CancelInvoke();
		SFXManager.Play(this.onStop, 1);
		EffectsManager.Get().ShakeAllCustom(0.2f);
		EffectsManager.Get().VibrateTiny();
		this.onStopCapture.Invoke();
		foreach (CameraDeviceBaseBehaviour CameraDeviceBehaviour in ARBuilder.Instance.CameraDeviceBehaviours)
		{
			CameraDeviceBehaviour.StopCapture();
		}
	}

	public void OnEscapeRoomStart()
	{

	}

	public void OnEscapeRoomReset()
	{
		this.disableScanner();
	}

	public void OnEscapeRoomPause()
	{

	}

	public void OnEscapeRoomCompleted()
	{
		this.disableScanner();
	}

	public void OnEscapeRoomFailed()
	{
		this.disableScanner();
	}
}
