/*
 * Reads query-string and form values of the current request as strings, ints, bytes or split
 * arrays. A missing value becomes an empty string, the caller's default through Utils.ToInt32, 0
 * for bytes, or an empty array.
 */
using System;
using System.Web;

namespace PRINELIN.Common
{
    /// <summary>
    /// 读取请求参数，缺少的值返回空串或默认值，从不返回null
    /// </summary>
    public static class RequestHelper
    {
        public static string QueryString(string name)
        {
            return HttpContext.Current.Request.QueryString[name] ?? "";
        }

        public static string[] QueryString(string name, char split)
        {
            return Split(HttpContext.Current.Request.QueryString[name], split);
        }

        public static int QueryInt(string name, int defValue = 0)
        {
            // A missing parameter reaches Utils.ToInt32 as an empty string, not null, because
            // QueryString turns null into "".
            return Utils.ToInt32(QueryString(name), defValue);
        }

        public static string FormString(string name)
        {
            return HttpContext.Current.Request.Form[name] ?? "";
        }

        public static string[] FormString(string name, char split)
        {
            return Split(HttpContext.Current.Request.Form[name], split);
        }

        public static int FormInt(string name, int defValue = 0)
        {
            return Utils.ToInt32(FormString(name), defValue);
        }

        public static byte FormByte(string name)
        {
            byte value;
            // Blank, non-numeric or out-of-range text such as "300" gives 0, so a 0 result cannot
            // be told apart from a missing field.
            return byte.TryParse(FormString(name), out value) ? value : (byte)0;
        }

        /// <summary>
        /// 缺少的参数得到空数组；同名字段以逗号连接，空值也占一项，平行的列表按下标对齐
        /// </summary>
        private static string[] Split(string value, char split)
        {
            // A present but empty value gives one empty item, not an empty array, because
            // splitting "" returns a single "".
            return value == null ? new string[0] : value.Split(split);
        }
    }
}
