/*
 * Each frame, writes the name of EscapeRoomManager's current state into the text field and colours
 * it to match that state. A state without a case keeps whatever colour the field already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeRoomStateShower : MonoBehaviour {
	public Text field;
	public Color playingColor;
	public Color pausedColor;
	public Color clearedColor;
	public Color completedColor;
	public Color failedColor;
	void Update () {
		switch (EscapeRoomManager.Get().state) {
			case EscapeRoomState.PLAYING:
				field.color = playingColor;
				break;
			case EscapeRoomState.PAUSED:
				field.color = pausedColor;
				break;
			case EscapeRoomState.CLEARED:
				field.color = clearedColor;
				break;
			case EscapeRoomState.COMPLETED:
				field.color = completedColor;
				break;
			case EscapeRoomState.FAILED:
				field.color = failedColor;
				break;
		}
		field.text = EscapeRoomManager.Get().state.ToString();
	}
}
