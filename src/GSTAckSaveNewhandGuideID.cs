/*
 * Lacks StructLayout, so the default sequential layout and field alignment apply here.
 */
#pragma warning disable 1591

	public struct GSTAckSaveNewhandGuideID
	{
		public TMsgNote msgNote; 
		public short NextGuideID;
	}
