/*
 * A serializable cache of byte payloads keyed by string and by int; the constructor starts both
 * dictionaries empty and the index at 0.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ClientCashingData
{
	public Dictionary<string, byte[]> FriendsInfoDict;
	public int MapStageHalfIndex;
	public Dictionary<int, byte[]> NPCDataDict;

	public ClientCashingData() {
		MapStageHalfIndex = 0;
		FriendsInfoDict = new Dictionary<string, byte[]>();
		NPCDataDict = new Dictionary<int, byte[]>();
	}
}
