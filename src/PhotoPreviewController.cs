using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One received photo on the controller: its progress while parts arrive, then the photo itself.
/// </summary>
public class PhotoPreviewController : MonoBehaviour
{
	[Header("References")]
	public Image photo;
	public Image progress;

	public string storagePath;

	/// <summary>
	/// A shown photo is complete, so the progress is filled as well.
	/// </summary>
	public void SetPhoto(Sprite sprite)
	{
		photo.sprite = sprite;
		SetProgress(1);
	}

	public void SetProgress(float progress)
	{
		this.progress.fillAmount = progress;
	}
}
