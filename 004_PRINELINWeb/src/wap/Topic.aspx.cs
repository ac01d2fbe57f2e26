/*
 * Mobile topic page. Its constructor reads the id from the query string and loads the topic into
 * T. When the id is 0 or no topic comes back, it shows a message with return links.
 */
using System.Collections;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.wap
{
    public class topic : BasePage
    {
        protected PRINELIN.Model.topic T;
        protected topic()
        {
            var id = RequestHelper.QueryInt("id");
            if (id == 0) ShowMessage(MessageType.info, "有错误发生，请返回首页重试！", new Hashtable { { "返回首页", "/" } });
            else
            {
                T = MsSql.Topic(id);
                if (T == null) ShowMessage(MessageType.info, "对不起，专题已过期或被删除！", new Hashtable { { "返回前页", Context.Request.UrlReferrer }, { "返回首页", "/" } });
            }
        }
    }
}
