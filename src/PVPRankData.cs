/*
 * One ranking row, copied from TPVPRankStruct by PVPData.AddPVPData, which sorts a list of these
 * rows by uRank.
 */
using System;

public class PVPRankData
{
	public int uRank;
	public uint uPlayerId;
	public uint uPlayLevel;
	public byte uTeamRank;
	public uint uBattleCount;
	public uint uSuccessCount;
	public UInt64 uCaptainCardID;
	public string kPlayerName;
	public uint LocationCard1;
	public uint LocationCard2;
	public uint LocationCard3;
	public uint uLastRank;
	public bool bIsCanGet;
	public uint nTeamScore;
}
