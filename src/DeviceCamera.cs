using UnityEngine;
using UnityEngine.UI;

public class DeviceCamera : MonoBehaviour
{
    WebCamTexture webcam;
    public RawImage rawImage;
    public RectTransform webcamTransform;
    public int padding;
    public int height;
    private void Start()
    {
        float res = 4;
        // Asks for a quarter of 1920x1080, 480x270; the device may give a different size.
        webcam = new WebCamTexture((int)(1920.0f / res), (int)(1080.0f / res));
        rawImage.texture = webcam;
        webcam.filterMode = FilterMode.Trilinear;
        webcam.Play();
        rawImage.color = Color.white;
        webcamTransform.localEulerAngles = new Vector3(0, 0, -1) * webcam.videoRotationAngle;
        webcamTransform.sizeDelta = new Vector2(webcam.width, webcam.height);
        // Scales the image so its height is height+padding while the aspect ratio stays the
        // camera's.
        webcamTransform.sizeDelta = webcamTransform.sizeDelta * ((height + padding) / webcamTransform.sizeDelta.y);

    }
}
