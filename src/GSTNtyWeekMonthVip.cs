/*
 * Nine status bytes in three everyday/now/someday groups, suffixed 1 to 3; Pack=1 makes the
 * payload exactly nine bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTNtyWeekMonthVip
	{
		public TMsgNote msgNote; 
		public byte everydayStatus1;
		public byte nowStatus1;
		public byte somedayStatus1;
		public byte everydayStatus2;
		public byte nowStatus2;
		public byte somedayStatus2;
		public byte everydayStatus3;
		public byte nowStatus3;
		public byte somedayStatus3;
	}
