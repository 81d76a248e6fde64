/*
 * Shows the current hint in a Text label, refreshed on every HintChanged, and shows the edit field
 * only while the role is CONTROLLER. EndEdit passes the field's text to HintManager.SetHint, which
 * ignores non-controllers with a warning.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HintChanger : MonoBehaviour
{
	public GameObject editField;
	Text text;

	// Use this for initialization
	void Start()
	{
		text = GetComponent<Text>();
		HintManager.Instance.HintChanged += (s, e) =>
		{
			text.text = HintManager.Instance.hint;
		};
		RoleManager.Get().RoleChangedEvent += (s, e) =>
		{
			UpdateEditFieldAvailability();
		};
		UpdateEditFieldAvailability();
	}

	public void UpdateEditFieldAvailability()
	{
		editField.SetActive(RoleManager.Get().role == GameRole.CONTROLLER);
	}

	public void StartEdit()
	{
		editField.SetActive(true);
	}

	public void EndEdit()
	{
		var input = editField.GetComponent<InputField>();
		var content = input.text;
		HintManager.Instance.SetHint(content);
	}
}
