/*
 * Internal struct of five uints, namely user ID, mission ID, mission type, unProtoss and unGold,
 * for 20 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckMajorEveryDayTaskReward
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unMissionID;
		public uint unMissionType;
		public uint unProtoss;
		public uint unGold;
	}
