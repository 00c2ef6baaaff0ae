/*
 * Holds one medal ranking entry: a display name, a star score, a picture and optional friend info,
 * all set by the constructor.
 */
using BPProtocol;
using UnityEngine;

public class UIMedalRankData
{
    public FriendInfo FriendInfo;

    public string UserName;
    public int StarScore;
    public Texture UserTexture;

    public UIMedalRankData(string name, int starScore, Texture userTexture, FriendInfo fInfo = null)
    {
        UserName = name;
        StarScore = starScore;
        UserTexture = userTexture;
        FriendInfo = fInfo;
    }

}
