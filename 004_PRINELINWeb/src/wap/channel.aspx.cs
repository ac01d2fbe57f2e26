/*
 * Channel landing page for the wap site: the constructor sets the title, shows an error message
 * when Model is null, and loads the page areas stored for this channel's id.
 */
using System.Collections.Generic;
using PRINELIN.Data;
using PRINELIN.Model;
using PRINELIN.Common;

namespace PRINELIN.Web.wap
{
    public class channel : BasePage
    {
        /// <summary>
        /// 找到此导航对应的页面区域
        /// </summary>
        protected List<page_area> PageAreas;

        protected channel()
        {
            base.PageTitle = "频道首页";
            if (this.Model == null) 
                Utils.PageMessage("参数错误", "您请求的频道信息无效，返回首页重试！", new System.Collections.Hashtable());

            PageAreas = MsSql.PageAreas("channel", Model.id);
        }
    }
}
