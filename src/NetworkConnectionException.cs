/*
 * Defines the exception ChatManager throws when no connected client can send a message, and an
 * EventArgs that carries a NetworkConnection.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkConnectionException : System.Exception
{
	public NetworkConnectionException(string message) : base(message)
	{
	}

	public NetworkConnectionException()
	{
	}

	public NetworkConnectionException(string message, System.Exception cause) : base(message, cause)
	{
	}
}

public class ConnectionEventArgs : System.EventArgs
{
	public UnityEngine.Networking.NetworkConnection connection;
	
	public ConnectionEventArgs(UnityEngine.Networking.NetworkConnection conn) {
		this.connection = conn;
	}
}
