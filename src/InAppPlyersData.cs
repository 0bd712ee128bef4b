/*
 * Inspector-filled data for three selectable characters: body renderer, body and hair textures,
 * and prices.
 */
using UnityEngine;

public class InAppPlyersData : MonoBehaviour {
	public playerSetting[] playerData = new playerSetting[3];
}

[System.Serializable]
public class playerSetting{
	public SkinnedMeshRenderer PlayerBody;
	public Texture[] playerTexture;
	public Texture[] playerHairTexture;
	public int[] prices;
}
