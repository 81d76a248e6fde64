/*
 * Activates or deactivates its own GameObject according to whether the current role is in
 * enabledForRoles. It raises onEnable or onDisable only when the active state actually changes,
 * and RoleManager drives it once it is registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RoleEnablerController : MonoBehaviour
{
	public List<GameRole> enabledForRoles = new List<GameRole>();
	public UnityEvent onEnable;
	public UnityEvent onDisable;

	public void OnEnabledByRole()
	{
		onEnable.Invoke();
	}

	public void OnDisabledByRole()
	{
		onDisable.Invoke();
	}

	public void OnRoleChanged(GameRole role)
	{
		// An empty list disables the object for every role.
		SetEnabled(enabledForRoles.Contains(role));
	}

	public void SetEnabled(bool enable)
	{
		if (enable)
		{
			Enable();
		}
		else
		{
			Disable();
		}
	}

	public void Enable()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			OnEnabledByRole();
		}
	}

	public void Disable()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			OnDisabledByRole();
		}
	}

	private void OnDrawGizmos()
	{
		if (RoleManager.Get() != null)
		{
			RoleManager.Get().RegisterRoleEnablerController(this);
		}
	}
}
