/*
 * Holds the current role and raises RoleChangedEvent from Update whenever the role field differs
 * from last frame's value, so a change made from code or the inspector is noticed within a frame.
 * On each change, it reapplies the role to every registered RoleEnablerController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class RoleManager : SingletonBehaviour<RoleManager>
{
	public event EventHandler RoleChangedEvent;
	
	public GameRole role = GameRole.CONTROLLER;
	GameRole lastRole;

	public List<RoleEnablerController> roleEnablers = new List<RoleEnablerController>();

	void Update ()
	{
		if (this.lastRole != this.role)
		{
			if (this.RoleChangedEvent != null)
			{
				this.RoleChangedEvent(this, null);
			}

		}
		this.lastRole = this.role;
	}

	public void RegisterRoleEnablerController(RoleEnablerController roleEnabler)
	{
		// The new enabler receives the current role immediately rather than waiting for the next
		// change.
		roleEnablers.AddUnique(roleEnabler);
		updateRoleEnabler(roleEnabler);
	}

	public void OnRoleChanged(object sender, EventArgs e)
	{
		Debug.Log("Switched to " + role + " mode");
		foreach (var roleEnabler in roleEnablers)
		{
			updateRoleEnabler(roleEnabler);
		}
	}

	void updateRoleEnabler(RoleEnablerController roleEnabler)
	{
		roleEnabler.OnRoleChanged(role);
	}

	protected override void OnInitialize()
	{
		RoleChangedEvent += OnRoleChanged;
		lastRole = role;
	}

	protected override void OnEnabling()
	{

	}

	protected override void OnDestroying()
	{
		
	}
}
