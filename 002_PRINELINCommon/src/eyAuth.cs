/*
 * Five named permission ids, numbered 1 to 4 and 7.
 */
namespace PRINELIN.Common
{
    /// <summary>
    /// 后台权限，值为shop_auth的id
    /// </summary>
    public enum eyAuth
    {
        产品管理 = 1,
        查看 = 2,
        用户管理 = 3,
        促销 = 4,
        权限管理 = 7
    }
}
