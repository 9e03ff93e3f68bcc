/*
 * Keeps a single instance that survives scene loads, and on Start registers its transform as the
 * recorder's container for ghost planes.
 */
using UnityEngine;

[System.Serializable]
public class IxdalioPSGhostContainer : MonoBehaviour
{
	/// <summary>Reference to itself</summary>
	[System.NonSerialized]
	public static IxdalioPSGhostContainer instance;
	
	void OnApplicationQuit ()
	{
		instance = null;
	}
	
	void Awake ()
	{
		if (instance)
		{
			Destroy (gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
	void Start ()
	{
		// The recorder singleton must already exist here, since the recorder looks up ghosts among
		// this transform's children.
		IxdalioPSRecorder.instance.ghostPlaneContainer = this.transform;
		DontDestroyOnLoad (gameObject);
	}
	
	void Main ()
	{
	}
}
