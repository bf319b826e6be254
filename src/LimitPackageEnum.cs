/// <summary>
/// Limited-time package types numbered 1 to 5; the default value 0 has no member.
/// </summary>
public enum LimitPackageEnum
{
    LIMIT_PACKAGE_TYPE_WEEK          = 1,        //限时礼包类型：周礼包  
    LIMIT_PACKAGE_TYPE_MONTH         = 2,        //限时礼包类型：月礼包
    LIMIT_PACKAGE_TYPE_ELITE         = 3,        //限时礼包类型：精英礼包
    LIMIT_PACKAGE_TYPE_LEGEND        = 4,        //限时礼包类型：传说礼包
    LIMIT_PACKAGE_TYPE_SUPER         = 5         //限时礼包类型：至尊礼包
};
