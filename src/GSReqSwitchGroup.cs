/*
 * Sends one byte choice after TMsgNote; Pack=1 adds no padding after it.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqSwitchGroup
	{
		public TMsgNote msgNote; 
		/// <summary>
		///当前选择
		/// </summary>
		public byte NowChoseTeam;
	}
