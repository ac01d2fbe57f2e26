/*
 * Renders an editable outline of the page areas stored for one page name and model, for an admin
 * passing the MANAGE_5 check. Page_Load takes the page name, defaulting to "index", and the model
 * id from the query string. It refuses a page other than index that has no model, builds the HTML
 * with View, and binds the enabled, live models into a repeater. View walks each area returned by
 * MsSql.PageAreas and writes its title items and content items as links whose onclick calls earea,
 * eitem or aitem, and ends with one link that calls aarea.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    /// <summary>
    /// 页面元素分配浏览页
    /// </summary>
    public class PageArea : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Literal literalView;
        protected Repeater models;
        /// <summary>
        /// CurrPage and modelId are protected so the page markup can read the page name and model
        /// chosen in Page_Load.
        /// </summary>
        protected string CurrPage;
        protected int modelId;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
            if (IsPostBack) return;

            CurrPage = RequestHelper.QueryString("page");
            if(string.IsNullOrEmpty(CurrPage)) CurrPage = "index";
            modelId = RequestHelper.QueryInt("model");
            // Only the index page may have model 0; any other page name without a model ends the
            // response with an error text.
            if(modelId == 0 && CurrPage != "index")
            {
                Response.Write("参数错误！");Response.End();
            }
            literalView.Text = View(CurrPage, modelId);

            models.DataSource = SqlHelper.ExecuteDataSet("SELECT [id], [name] FROM [dbo].[shop_model] WHERE [dele] = 0 AND [enable] = 1 ORDER BY [sort];").Tables[0];
            models.DataBind();
        }

        /// <summary>
        /// 页面视图
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="mId"></param>
        /// <returns></returns>
        private string View(string pageName, int mId)
        {
            // Areas and their items are written in the order MsSql.PageAreas returns them; View
            // does no sorting of its own.
            List<page_area> areas = MsSql.PageAreas(pageName, mId);
            StringBuilder stringBuilder = new StringBuilder();

            // Example: an area with id 7, name X and sort 2 opens as <div id="7"> with a link X
            // whose tooltip shows the edit hint and, on its second line, sort 2.
            foreach (var area in areas)
            {
                // The div id and each item link id hold database ids for the click handlers.
                // "&#13;" puts the sort value on a new line of the tooltip.
                stringBuilder.AppendFormat("<div id=\"{0}\"><a href=\"javascript:;\" onclick=\"earea(this)\" title=\"点击编辑区域&#13;排序：{2}\">{1}</a>",
                                           area.id, area.name, area.sort);
                //区域标题与内容
                stringBuilder.Append("<div class=\"xin04\">【");
                // Title items sit inside the 【 】 bracket, followed by an add link. Each link's id
                // is the item id, so eitem(this) can tell which item was clicked.
                foreach (var item in area.title_items)
                {
                    stringBuilder.AppendFormat("<a href=\"javascript:;\" id=\"{0}\" title=\"点击编辑标题条目&#13;排序：{1}\" onclick=\"eitem(this)\"",
                                              item.id, item.sort);
                    // isred, isimg and isbr are each compared to 1; any other value counts as off.
                    if (item.isred == 1)
                    {
                        stringBuilder.Append(" class=\"red\" ");
                    }
                    stringBuilder.Append(">");
                    if (item.isimg == 1)
                    {
                        // For an image item, text is used as the img src rather than shown as link
                        // text.
                        stringBuilder.Append("<img src=\"");
                        stringBuilder.Append(item.text);
                        stringBuilder.Append("\" alt=\"img\"/>");
                    }
                    else
                    {
                        stringBuilder.Append(item.text);
                    }
                    stringBuilder.Append("</a>");
                    //换行
                    if (item.isbr == 1)
                    {
                        stringBuilder.Append("<br />");
                    }
                }
                stringBuilder.Append("[<a href=\"javascript:;\" onclick=\"aitem(this)\" title=\"添加标题条目\">添</a>]】</div>\r\n");
                //内容
                stringBuilder.Append("<p>");
                foreach (var item in area.content_items)
                {
                    // Content items build the same link as title items, except that the id and
                    // onclick come first, the optional red class next, and the title last.
                    stringBuilder.AppendFormat("<a href=\"javascript:;\" id=\"{0}\" onclick=\"eitem(this)\"", item.id);
                    if (item.isred == 1)
                    {
                        stringBuilder.Append(" class=\"red\" ");
                    }
                    stringBuilder.AppendFormat("title=\"点击编辑标题条目&#13;排序：{0}\">", item.sort);
                    if (item.isimg == 1)
                    {
                        stringBuilder.Append("<img src=\"");
                        stringBuilder.Append(item.text);
                        stringBuilder.Append("\" alt=\"img\"/>");
                    }
                    else
                    {
                        stringBuilder.Append(item.text);
                    }
                    stringBuilder.Append("</a>");
                    if (item.isbr == 1)
                    {
                        stringBuilder.Append("<br />");
                    }
                }
                stringBuilder.Append("[<a href=\"javascript:;\" onclick=\"aitem(this)\" title=\"添加内容条目\">添</a>]</p>\r\n");

                // Closes the area div opened at the top of the loop.
                stringBuilder.Append("</div>");
            }
            // One add-area link follows all areas, so it is also written when areas is empty.
            stringBuilder.Append("<div>[<a href=\"javascript:;\" onclick=\"aarea(this)\" title=\"添加区域\">添</a>]</div>");
            return stringBuilder.ToString();
        }
    }
}
