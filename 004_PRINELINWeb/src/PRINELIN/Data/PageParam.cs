namespace PRINELIN.Data
{
    /// <summary>
    /// 分页查询参数，SqlHelper.ExecutePageProc执行后填入RecordCount和PageCount
    /// </summary>
    public class PageParam
    {
        /// <summary>
        /// 当前页，从1开始
        /// </summary>
        public int CurrPage { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// 查询的字段
        /// </summary>
        public string Fields { get; set; }

        /// <summary>
        /// 表名，可含JOIN
        /// </summary>
        public string Tables { get; set; }

        /// <summary>
        /// 条件，不含WHERE
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// 排序，不含ORDER BY，可用表的别名
        /// </summary>
        public string OrderBy { get; set; }

        public int RecordCount { get; set; }

        public int PageCount { get; set; }
    }
}
