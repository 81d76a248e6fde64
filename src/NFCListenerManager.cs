/*
 * Exposes NFC tag reads and losses as inspector events, with inspector buttons that fire those
 * events directly, using debugNFCTag, for testing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NFCListenerManager : MonoBehaviour
{
	public StringEvent OnNfcTagRead;
	public UnityEngine.Events.UnityEvent OnNfcTagLost;
	
	private AndroidJavaClass androidNFCReaderActivity;
	private bool nfcTagConnected;

	[TooltipAttribute("The period within which we need to poll (in seconds)")]
	public float nfcTagPollingPeriod = 1;
	
	private bool newNfcTagRead;
	private string lastNfcTagContent;
	public string debugNFCTag;

	[Buttons("NFC Read", "DebugRead", "NFC Lost", "DebugLost")]
	public Nothing debug;
	
	public void DebugRead()
	{
		this.OnNfcTagRead.Invoke(debugNFCTag);
	}
	
	public void DebugLost()
	{
		this.OnNfcTagLost.Invoke();
	}

	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// A read flagged in newNfcTagRead is raised once with lastNfcTagContent, and the flag is
		// cleared so each read reaches listeners only once.
		if (this.newNfcTagRead)
		{
			if (this.OnNfcTagRead != null)
			{
				this.OnNfcTagRead.Invoke(this.lastNfcTagContent);
			}
			
			this.newNfcTagRead = false;
		}
	}
}
