/*
 * Shows incoming photos as previews keyed by photo UUID. The first part or completion for a UUID
 * creates a preview under photoContainer; later parts update its progress, and completion decodes
 * the image into it. A reset destroys every preview and empties the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceivedPhotoScreen : MonoBehaviour, IEscapeRoomCore
{
	
	public RectTransform photoContainer;
	public GameObject photoPreviewTemplatePrefab;

	private Dictionary<string, PhotoPreviewController> photoPreviews =
		new Dictionary<string, PhotoPreviewController>();
	

	public void OnPhotoDataComplete(PhotoData photoData)
	{
		var photoPreview = FindOrInstantiatePhotoPreviewFor(photoData);
		// The 2×2 size is a placeholder, because LoadImage resizes the texture to the decoded
		// image.
		var texture = new Texture2D(2, 2);
		texture.LoadImage(photoData.RawData);
		var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		photoPreview.SetPhoto(sprite);
		photoPreview.storagePath = photoData.StoragePath;
		// The storage path may be set after the data arrives, so the preview follows later
		// StoragePathSet changes.
		photoData.StoragePathSet += (s, e) =>
		{
			photoPreview.storagePath = ((PhotoData) s).StoragePath;
		};
	}

	public void OnPhotoPartReceived(PhotoData photoData)
	{
		var photoPreview = FindOrInstantiatePhotoPreviewFor(photoData);
		photoPreview.SetProgress(photoData.Completeness);
	}

	private PhotoPreviewController FindOrInstantiatePhotoPreviewFor(PhotoData photoData)
	{
		if (!photoPreviews.ContainsKey(photoData.UUID))
		{
			photoPreviews[photoData.UUID] = InstantiatePhotoPreview();
		}
		return photoPreviews[photoData.UUID];
	}

	private PhotoPreviewController InstantiatePhotoPreview()
	{
		var go = Instantiate(photoPreviewTemplatePrefab, photoContainer);
		return go.GetComponent<PhotoPreviewController>();
	}

	public void OnEscapeRoomStart()
	{
	}

	public void OnEscapeRoomPause()
	{
	}

	public void OnEscapeRoomCompleted()
	{
	}

	public void OnEscapeRoomFailed()
	{
	}

	public void OnEscapeRoomReset()
	{
		foreach (var keyValuePair in photoPreviews)
		{
			Destroy(keyValuePair.Value.gameObject);
		}
		// Cleared after the loop, because removing entries while enumerating the dictionary would
		// throw.
		photoPreviews.Clear();
	}
}
