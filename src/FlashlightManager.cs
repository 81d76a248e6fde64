/*
 * Flashes a UI image by switching its color between transparent and white on a coroutine timer,
 * and shows the current speed in a text field. FL_Stop runs on destroy and releases the camera
 * object when one is held.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class FlashlightManager : MonoBehaviour {

    private bool Active = false;
    private AndroidJavaObject camera1 = null;
    private AndroidJavaObject cameraParameters = null;

    public Text frequencyText;

    public Image frequencyImage;


    public float speed;

    public void StartFlashing() {
        FL_Start();
        StartCoroutine(Flasher());
    }

    /// <summary>
    /// time grows by speed per second, so the image stays transparent for about 1/speed seconds,
    /// e.g. 0.5 s at speed 2, then shows white for two frames; time is reset before the white
    /// frames, so their increment carries into the next cycle.
    /// </summary>
    IEnumerator Flasher() {
        float time = 0; 
        while(true) {
            frequencyImage.color = new Color(0,0,0,0);
            while(time < 1) {
                yield return null;
                time += Time.deltaTime * speed;
                frequencyText.text = speed.ToString();
            }
            time = 0;
            frequencyImage.color = Color.white;
            yield return null;
            yield return null;
            time += Time.deltaTime * speed;
            frequencyText.text = speed.ToString();
        }
    }

    public void SetSpeed(float speed) {
        this.speed = speed;
    }

    private void FlashToggle()
    {
        if (Active)
        {
            cameraParameters.Call("setFlashMode", "off");
        }
        else
        {
            cameraParameters.Call("setFlashMode", "torch");
        }

        Active = !Active;
    }

    void FL_Start()
    {
    }

    void OnDestroy() {
        FL_Stop();
    }

    private void FL_Stop()
    {
        if (camera1 != null)
        {
            camera1.Call("stopPreview");
            camera1.Call("release");
            Active = false;
        }
        else
        {
            Debug.LogError("[CameraParametersAndroid] Camera not available");
        }
    }
}
