/*
 * Embeds ActiBodyAttrConf by value between the ifdeduct byte and rowCount, so the nested struct's
 * size sets rowCount's offset.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckCumulativeConsumeConf
	{
		public TMsgNote msgNote; 
		public uint getdatatype;
		public byte ifdeduct;
		public ActiBodyAttrConf conf;
		public uint rowCount;
	}
