/*
 * Same layout as GSTAckCumulativeConsumeConf, with the nested field named Conf instead.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckTotalChargeConf
	{
		public TMsgNote msgNote; 
		public uint getdatatype;
		public byte ifdeduct;
		public ActiBodyAttrConf Conf;
		public uint rowCount;
	}
