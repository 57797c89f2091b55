/*
 * Keeps player and AI car property arrays in one asset, reached through a lazily loaded static
 * accessor.
 */
using UnityEngine;

[System.Serializable]
public class CarManager : ScriptableObject
{
	//single
	public static CarManager instance;

	[Header ("===Player Cars Propert===")]
	public CarProperty[] CarPropertys;

	[Header ("===AI Cars Propert===")]
	public CarProperty[] AICarProperty;
	
	public static CarManager Instance
	{
		get{
			if (instance == null) {
				// A failed load or cast leaves null, so the next access tries again.
				instance = Resources.Load("SpawnAsset/CM") as CarManager;
						}
			return instance;
		}
	}
}
