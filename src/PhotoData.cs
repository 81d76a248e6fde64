using System;

/// <summary>
/// A photo received from a player device, part by part: Completeness runs from 0 to 1 and RawData
/// holds the encoded image once it is complete.
/// </summary>
public class PhotoData
{
	public event EventHandler StoragePathSet;

	public string UUID { get; private set; }
	public byte[] RawData { get; set; }
	public float Completeness { get; set; }

	private string storagePath;
	/// <summary>
	/// Raises StoragePathSet on every assignment.
	/// </summary>
	public string StoragePath
	{
		get
		{
			return storagePath;
		}
		set
		{
			storagePath = value;
			if (StoragePathSet != null)
			{
				StoragePathSet(this, EventArgs.Empty);
			}
		}
	}

	public PhotoData(string uuid)
	{
		UUID = uuid;
	}
}
