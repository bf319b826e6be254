/*
 * Card degree increase request naming the card by its uint ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqIncreaseCardDegree
{
	public TMsgNote msgNote;		
	public uint cardId;
}
