/*
 * Renders a pager as HTML. It shows a summary line, first and previous links, up to nine numbered
 * pages around the current one, and next and last links. The hosting page sets RecordCount and
 * PageSize, and the page count is derived from them. The current page is read from the request on
 * each access. Every link is the current request path with the other query parameters re-encoded
 * and page appended last.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINELIN.Common
{
    /// <summary>
    /// 分页控件：当前页取自?page=（从1开始），链接保留其它查询参数
    /// </summary>
    public class Pager : WebControl
    {
        public int PageSize { get; set; }

        public int RecordCount { get; set; }

        public int PageCount
        {
            // Rounds up, so 45 records at 10 per page give 5 pages. A PageSize of 0 or less gives
            // 0 pages and no division happens.
            get { return PageSize > 0 ? (int)Math.Ceiling((double)RecordCount / PageSize) : 0; }
        }

        public int CurrentPage
        {
            get
            {
                int page = RequestHelper.QueryInt("page", 1);
                // A missing page gives 1 through QueryInt's default. Values below 1 also become 1.
                // A value above PageCount is returned as is.
                return page < 1 ? 1 : page;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string path = HttpContext.Current.Request.Path;
            NameValueCollection query = HttpContext.Current.Request.QueryString;
            int count = PageCount, current = CurrentPage;
            var b = new StringBuilder("<div class=\"pager\">");
            b.AppendFormat("<span>共{0}条，每页{1}条，第{2}/{3}页</span> ", RecordCount, PageSize, current, count);
            if (current > 1)
            {
                b.Append(Link(path, query, 1, "首页")).Append(Link(path, query, current - 1, "上一页"));
            }
            // The window runs from current-4 to current+4, clipped to 1..count, so page 7 of 20
            // lists pages 3 to 11. With a count of 0, no page number is written.
            for (int i = Math.Max(1, current - 4); i <= Math.Min(count, current + 4); i++)
            {
                b.Append(i == current ? "<span class=\"current\">" + i + "</span> " : Link(path, query, i, i.ToString()));
            }
            // With a count of 0 and current 1, both this check and the earlier one fail, and only
            // the summary is written.
            if (current < count)
            {
                b.Append(Link(path, query, current + 1, "下一页")).Append(Link(path, query, count, "尾页"));
            }
            writer.Write(b.Append("</div>").ToString());
        }

        private static string Link(string path, NameValueCollection query, int page, string text)
        {
            var b = new StringBuilder(path).Append("?");
            foreach (string key in query.AllKeys)
            {
                // Null keys are skipped, and the old page value is dropped so it is not repeated
                // beside the new one.
                if (key == null || key == "page") continue;
                // For a repeated key, query[key] joins the values with commas, so a=1&a=2 becomes
                // a single a=1%2c2.
                b.AppendFormat("{0}={1}&", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(query[key]));
            }
            b.Append("page=").Append(page);
            // The whole URL is attribute-encoded, so & is written as &amp; inside href. The link
            // text is written as given.
            return string.Format("<a href=\"{0}\">{1}</a> ", HttpUtility.HtmlAttributeEncode(b.ToString()), text);
        }
    }
}
