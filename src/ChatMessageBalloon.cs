using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ChatMessageBalloon defines the form and sound that is played when a chat message is comming in.
/// </summary>
public class ChatMessageBalloon : MonoBehaviour {

	[Header("Settings")]
	public bool isController;

	[Header("References")]
	public Text messageField;
	public Text costField;
	public AudioClip messageSound;

	/// <summary>
	/// This method will be called when ever a new message will be placed.
	/// </summary>
	private void OnEnable(){
		// The shake is skipped during the first second, when balloons are enabled as the scene
		// starts, and on the controller.
		if (Time.time > 1.0f && !isController) {
			Shaker.ShakeAll (V3.up, 0.5f);
		}
		if (messageSound != null) {
			SFXManager.Play (messageSound);
		}
	}

	/// <summary>
	/// This method gives the ChatMessageBalloon the data it needs to place a message.
	/// </summary>
	/// <param name="message">Message Text</param>
	/// <param name="costFieldEnabled">If set to <c>true</c> costfield will be enabled.</param>
	public void Setup(string message, bool costFieldEnabled = false){
		messageField.text = message;
		if (costField != null)
			costField.gameObject.SetActive (costFieldEnabled);
	}

}
