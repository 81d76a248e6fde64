using UnityEngine;
using UnityEngine.Networking;

public class HintManager : NetworkBehaviour
{
    /// <summary>
    /// The hook fires on clients when the SyncVar changes; Update also catches changes set locally,
    /// including on the host.
    /// </summary>
    [SyncVar(hook = nameof(OnHintChanged))]
	public string hint;
	string lastHint;

	public event System.EventHandler HintChanged;

	public static HintManager Instance { get; private set; }

	// Use this for initialization
	private void Awake()
	{
		Instance = this;
	}

	[Command]
	private void CmdSetHint(string hint)
	{
		this.hint = hint;
	}

	/// <summary>
	/// Compares with the last seen value every frame, so the event fires once for each change in
	/// any path.
	/// </summary>
	public void Update()
	{
		if (hint != lastHint)
		{
			OnHintChanged(hint);
		}
		lastHint = hint;
	}

	private void OnHintChanged(string newHint)
	{
		// A hooked SyncVar is not assigned on clients; the hook stores the new value.
		hint = newHint;
		if (this.HintChanged != null)
		{
			this.HintChanged(this, null);
		}
	}

	/// <summary>
	/// Only the controller may change the hint; from any other role the call only logs a warning.
	/// </summary>
	public void SetHint(string hint)
	{
		if (RoleManager.Get().role == GameRole.CONTROLLER)
		{
			this.CmdSetHint(hint);
		}
		else
		{
			Debug.LogWarning("Tried to set a hint from a non-controller");
		}
	}
}
