/*
 * Records the screen size and fullscreen state, then sets the resolution to a fixed fraction of
 * those recorded values. Update records them again on the first frame and then deactivates the
 * object, so it runs only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionManager : SingletonBehaviour<ResolutionManager>
{
	private int initialWidth;
    private int initialHeight;
    private bool initialFullscreenState;
	
	protected override void OnDestroying()
	{
	}

	protected override void OnEnabling()
	{
	}

	protected override void OnInitialize()
	{
		SetInitialValues();
	}

	// Update is called once per frame

	void Update()
	{
		SetInitialValues();
		gameObject.SetActive(false);
	}

	void SetInitialValues()
	{
		this.initialWidth = Screen.width;
        this.initialHeight = Screen.height;
        this.initialFullscreenState = Screen.fullScreen;
	}

	public void SetHalfResolution()
	{
		SetWeightedResolution(.5f);
    }

	public void SetQuarterResolution()
    {
		SetWeightedResolution(.25f);
    }

	public void SetThreeQuarterResolution()
    {
		SetWeightedResolution(.75f);
    }

	public void SetOriginalResolution()
    {
		SetWeightedResolution(1f);
    }

	/// <summary>
	/// Scales the recorded values, not the current ones. For 1366×768, half gives 683×384, and a
	/// later quarter gives 341×192, because the cast truncates 341.5.
	/// </summary>
	void SetWeightedResolution(float weight)
	{
		Screen.SetResolution(
			(int)(this.initialWidth * weight),
			(int)(this.initialHeight * weight),
			this.initialFullscreenState);
	}
}
