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
        // Until the camera delivers its first frame, width and height are a 16x16 placeholder, so the
        // size asked for gives the aspect ratio.
        webcamTransform.sizeDelta = new Vector2(webcam.requestedWidth, webcam.requestedHeight);
        // Scales the image so its height is height+padding while the aspect ratio stays the
        // camera's.
        webcamTransform.sizeDelta = webcamTransform.sizeDelta * ((height + padding) / webcamTransform.sizeDelta.y);

    }
}
