/*
 * Embeds four turntable config structs by value between actType and mLeftCount, so mLeftCount's
 * offset depends on their combined sizes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckTurnTableConf
	{
		public TMsgNote msgNote; 
		public int actType;
		public TurnTableConfBody mTurntableConfBody;
		public TurnTableConfFresh mTurntableConfFresh;
		public TurnTableConfBuy mTurntableConfBuy;
		public TurnTableConfRank mTurntableConfRank;
		public uint mLeftCount;
	}
