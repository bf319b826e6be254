/*
 * Draw-data struct with eight uints, then two fixed 256-slot text buffers, then five more uints
 * whose offsets depend on the buffers' marshaled size.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMyDrawCardData
	{
		public TMsgNote msgNote; 
		public uint remainTimes;
		public uint costNormal;
        public uint costNormalTen;  //普通召唤的10次的消费
        public uint cdtime;
		public uint costVip;
        public uint choseNum;       //设置选卡数量的数值
        public uint playerLevel;    //玩家等级
        public uint vipLevel;       //抽卡的VIP等级
        /// <summary>
        /// Each buffer is fixed at 256 slots, so at most 255 characters of NormalTxt or VipTxt are
        /// marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string NormalTxt;
		
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string VipTxt;

        //下面的数据仅仅是为了钻石抽卡的统计
        public uint NormalOneDBCount;   //普通召唤的1次次的钻石消费；
        public uint NormalTenDBCount;   //普通召唤的10次的钻石消费
        public uint VipDBCount;         //vip召唤的钻石消费
        /// <summary>
        /// These last two uints shift if any earlier field changes size.
        /// </summary>
        public uint oneGoldCost;
        public uint tenGoldCost;
	}
