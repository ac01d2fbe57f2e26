/*
 * Names back-office permission ids 1 to 5 as enum members.
 */
namespace PRINELIN.Common.Enum
{
    /// <summary>
    /// 后台权限，值为shop_auth的id
    /// </summary>
    public enum ADMIN
    {
        MANAGE_1 = 1,
        MANAGE_2 = 2,
        MANAGE_3 = 3,
        MANAGE_4 = 4,
        MANAGE_5 = 5
    }
}
