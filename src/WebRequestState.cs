/*
 * Names web request states numbered zero through five, with NONE as zero.
 */
using UnityEngine;

#region 结构&常量
public enum WebRequestState
{
	NONE = 0,
	WAITING = 1,
	RESPONSING = 2,
	LOADING = 3,
	COMPLETED = 4,
	EXCEPTION = 5
}
#endregion
