/*
 * Dumps the current HttpRuntime cache, session and application entries as HTML for callers passing
 * Authority with ADMIN.MANAGE_5. With action=clearcache, it first abandons the session and calls
 * Utils.CacheClear. The three stores are walked in turn into one StringBuilder. The result is
 * written after a link back to the clear action and the current time.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    /// <summary>
    /// 说明：缓存管理
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class Caches : Common.BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
            if (Common.RequestHelper.QueryString("action") == "clearcache")
            {
                // Session.Abandon only takes effect when the request ends, so the Session section
                // below still lists this request's values.
                Session.Abandon();
                Common.Utils.CacheClear();
            }

            StringBuilder sb = new StringBuilder("<h2>Caches</h2><p>");

            // The cache is walked through its enumerator because HttpRuntime.Cache offers no keyed
            // listing otherwise.
            System.Collections.IDictionaryEnumerator cacheEnum = HttpRuntime.Cache.GetEnumerator();
            while (cacheEnum.MoveNext())
            {
                sb.AppendFormat("{0} = {1}<br />", cacheEnum.Key, cacheEnum.Value);
            }

            sb.Append("</p><h2>Session</h2><p>");

            foreach (string key in Session.Contents)
            {
                sb.AppendFormat("{0} = {1}<br/>", key, this.Session[key]);
            }

            sb.Append("</p><h2>Application</h2><p>");

            for (int i = 0; i < Application.Count; i++)
            {
                // Application entries are read by index, which pairs Keys[i] with the value at the
                // same position.
                sb.AppendFormat("{0} = {1}<br/>", Application.Keys[i], Application[i]);
            }
            sb.Append("</p>");

            Response.Write(string.Format(
                "<a href=\"?action=clearcache\">delete</a>, Updated: {0}<hr />{1}",
                DateTime.Now, sb));
            
        }
    }
}
