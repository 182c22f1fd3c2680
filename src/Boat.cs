/*
 * Holds one boat's inspector-set sprites and reward flags, and keeps its unlock state and
 * advertising counter in PlayerPrefs under keys built from Number.
 */
using System;
using CustomTools.Extensions;
using UnityEngine;

[Serializable]
public class Boat
{
	public int Number;
	public Sprite BoatSprite;
	public Sprite HandwheelSprite;
	public Sprite ShadowSprite;
	public Sprite BoatBulkSprite;

	public bool ForAdvertizing;
	public bool ForDaily;

	public int Price {
		get { return 100; }
	}

	public int AdvertisingCount {
		get { return PlayerPrefs.GetInt("Boat#" + Number + " AdvertisingCount", 4); }
		set { 
			PlayerPrefs.SetInt("Boat#" + Number + " AdvertisingCount", value);
		}
	}

	public bool IsUnlocked ()
	{
		// An unset key reads as 0, so a boat stays locked until Unlock stores 1.
		return PlayerPrefs.GetInt("Boat#" + Number + "Unlocked") == 1;
	}

	public void Unlock ()
	{
		PlayerPrefs.SetInt("Boat#" + Number + "Unlocked", 1);

	}


}
