/*
 * Adds or edits an express print template: its express company, alias, background image, width,
 * height, layout data and enabled flag. The express dropdown is bound on every request. A postback
 * saves the posted form, and when id is positive the stored row is then loaded back into the
 * controls. The layout data reaches the markup through ItemContent.
 */
using System;
using System.Data;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class PrintEdit : BaseAdminPage
    {
        /// <summary>
        /// Holds the stored data column for the markup and stays empty when a new template is being
        /// added.
        /// </summary>
        protected string ItemContent = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            // An id of 0 means a new template, and a positive id selects the row to edit.
            int id =RequestHelper.QueryInt("id");

                // The list is bound before the edit branch below, which needs its items in place
                // before it can set SelectedValue.
                express.DataSource = SqlHelper.ExecuteDataTable("SELECT [id],[name] FROM [dbo].[shop_express] WHERE [dele] = 0 ORDER BY [sort]");
                express.DataTextField = "name";
                express.DataValueField = "id";
                express.DataBind();

            //添加、修改
            if (IsPostBack)
            {

                int express =RequestHelper.FormInt("express");
                if(express == 0)
                {
                    Utils.ShowInfo("请选择快递！", 1, "about:blank"); 
                }
                byte enable = RequestHelper.FormByte("enable");
                string name = RequestHelper.FormString("name");
                if(string.IsNullOrEmpty(name))
                {
                    Utils.ShowInfo("请填写打印别名！", 1, "about:blank"); 
                }
                int width =RequestHelper.FormInt("width");
                int height = RequestHelper.FormInt("height");
                string bgimage = RequestHelper.FormString("bgimage");
                if (bgimage == "" ) {
                    Utils.ShowInfo("请填选择背景图片！", 1, "about:blank"); 
                }
                // flashData carries the layout from the page's editor; when it is empty, the
                // message asks the user to use IE.
                string data = RequestHelper.FormString("flashData");

                if (string.IsNullOrEmpty(data))
                {
                    Utils.ShowInfo("请使用IE浏览器进行设置！", 1, "about:blank"); 
                }

                // One batch chooses the action: a positive id updates the undeleted row with that
                // id, and otherwise a new row is inserted with dele = 0. Text values go in as N''
                // literals with single quotes doubled. The SELECTed id is not read, because
                // ExecuteNonQuery is used.
                SqlHelper.ExecuteNonQuery(string.Format("IF EXISTS ( SELECT 1 WHERE {0} > 0 ) BEGIN UPDATE [dbo].[shop_express_print] SET [express_id] = {1}, [name] = N'{7}', [bgimage] = N'{2}', [width] = {3}, [height] = {4}, [data] = N'{5}', [enable] = {6} WHERE [dele] = 0 AND [id] = {0}; SELECT {0}; END ELSE BEGIN INSERT INTO [dbo].[shop_express_print] ([express_id], [name], [bgimage], [width], [height], [data], [enable], [dele]) VALUES ({1}, N'{7}', N'{2}', {3}, {4}, N'{5}', {6}, 0); SELECT @@IDENTITY; END", id, express, (bgimage ?? "").Replace("'", "''"), width, height, (data ?? "").Replace("'", "''"), enable, (name ?? "").Replace("'", "''")));
                // The message says add when id is 0 and modify otherwise, then leads to
                // Print.aspx.
                Utils.ShowInfo((id == 0 ? "添加" : "修改") + "成功！", 2, "Print.aspx");

            }

            //编辑
            if (id == 0) return;
            // This load runs for any positive id, after a save as well as on a first visit.
            using (DataTable dt = SqlHelper.ExecuteDataTable("SELECT [id], [express_id], [name], [bgimage], [width], [height], [data], [enable] FROM [dbo].[shop_express_print] WHERE [id] = " + id + " AND [dele] = 0"))
            {
                if (dt.Rows.Count == 0)
                {
                    Utils.ShowInfo("有错误发生...", 3, "");
                }
                express.SelectedValue = dt.Rows[0]["express_id"].ToString();
                name.Value = dt.Rows[0]["name"].ToString();
                bgimage.Value = dt.Rows[0]["bgimage"].ToString();
                width.Value = dt.Rows[0]["width"].ToString();
                height.Value = dt.Rows[0]["height"].ToString();
                ItemContent = dt.Rows[0]["data"].ToString();
                // The checkbox is ticked only when the stored enable value equals 1.
                enable.Checked = Convert.ToInt32(dt.Rows[0]["enable"]) == 1;
            }

        }
    }
}
