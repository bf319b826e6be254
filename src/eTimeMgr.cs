public enum TimeUnitEnum
{
	DAY = 0,
	HOUR = 1,
	MINUTE = 2,
	SECOND = 3
}

public enum TimeType
{
	ALWAYS = 0,//程序内部时间
	/// <summary>
	/// The comment's ranges give the counting span for each unit: 1 is 0-59, 2 is 0-23, 3 is 0-6.
	/// </summary>
	BASE_TIME = 1,	//从0点開始计时 1,0-59 2,0-23 3,0-6
	BASE_DAYBEGIN = 2,	//从每天凌晨开始计时 1,0-1440
	BASE_SERVER_OPEN = 3,	//服务器开启时间1-4 天
	BASE_ROLE_CREATE = 4,	//角色创建时间1-10 天
}
