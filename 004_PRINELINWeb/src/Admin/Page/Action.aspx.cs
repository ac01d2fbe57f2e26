/*
 * Answers asynchronous admin calls for page areas and their items, writing short text or JSON to
 * the response. After calling Authority with ADMIN.MANAGE_5, Page_Load clears the response and
 * dispatches on the lower-cased action query value to one of five private handlers; an
 * unrecognised action writes "-". Each handler writes "-" when its required inputs are missing.
 * Otherwise it writes whatever its SQL returns, such as a row count, a JSON item, an id, or -1
 * when a check inside the batch refuses the change.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    /// <summary>
    /// 说明：内容安排异步处理页面
    /// 功能包括：编辑项目，删除项目，获取项目，编辑分区，删除分区
    /// 时间：2013-06-07 12:14
    /// </summary>
    public partial class Action : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);

            // Clearing first discards any output already buffered, so the caller gets only the
            // handler's answer.
            Response.Clear();
            Response.ContentType = "text/html";
            Response.Charset = "UTF-8";

            // Lower-casing makes action names case-insensitive, so action=EditItem reaches
            // EditItem.
            switch (RequestHelper.QueryString("action").ToLower())
            {
                case "editarea":
                    EditArea();
                    break;
                case "delearea":
                    DeleArea();
                    break;
                case "edititem":
                    EditItem();
                    break;
                case "getitem":
                    GetItem();
                    break;
                case "deleitem":
                    DeleItem();
                    break;
                default:
                    Response.Write("-");
                    break;
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        private void DeleItem()
        {
            // Soft delete: the item is marked with [dele] = 1 rather than removed.
            int itemId = RequestHelper.QueryInt("id");
            // Writes the affected row count, which is 1 for a live item and 0 for an unknown or
            // already deleted id. An id of 0 or less writes "-" without touching the database.
            Response.Write(itemId <= 0 ? "-" : SqlHelper.ExecuteNonQuery(
                "UPDATE [shop_page_areaitem] SET [dele] = 1 WHERE [dele] = 0 AND [id] = " + itemId).ToString());
        }

        /// <summary>
        /// 获取项目
        /// </summary>
        private void GetItem()
        {
            // Both the item id and its area id come from the query string, and either being 0
            // answers "-".
            int id = RequestHelper.QueryInt("id"), areaId = RequestHelper.QueryInt("area");
            if (id == 0 || areaId == 0)
                Response.Write("-");
            else
            {
                // In the format, {1} is the area and {0} the item, so the item is found only if it
                // is live and belongs to that area.
                var dr = SqlHelper.ExecuteDataRow(
                    string.Format("SELECT [istitle], [isimg], [text], [href], [sort], [isred], [isbr] FROM [shop_page_areaitem] WHERE [dele] = 0 AND [area_id] = {1} AND [id] = {0}",
                    id, areaId));
                // A match is returned as a page_areaitem JSON object whose id is echoed from the
                // request and whose flags are bytes. No match writes the literal null.
                if (dr != null)
                {
                    Response.Write(JsonConvert.SerializeObject(new page_areaitem()
                    {
                        id = id,
                        istitle = Convert.ToByte(dr["istitle"]),
                        isimg = Convert.ToByte(dr["isimg"]),
                        text = dr["text"].ToString(),
                        href = dr["href"].ToString(),
                        sort = Convert.ToInt32(dr["sort"]),
                        isred = Convert.ToByte(dr["isred"]),
                        isbr = Convert.ToByte(dr["isbr"])
                    }));
                }
                else
                {
                    Response.Write("null");
                }
            }
        }

        /// <summary>
        /// 编辑项目
        /// </summary>
        private void EditItem()
        {
            // Every field comes from the posted form; area and id pick the target, and the
            // remaining fields become the item's columns.
            int areaId = RequestHelper.FormInt("area"), id = RequestHelper.FormInt("id");

            byte isTitle = RequestHelper.FormByte("istitle"),
                isImg = RequestHelper.FormByte("isimg");

            string text = RequestHelper.FormString("text"),
                href = RequestHelper.FormString("href");

            int sort = RequestHelper.FormInt("sort");

            byte isRed = RequestHelper.FormByte("isred"),
                isBr = RequestHelper.FormByte("isbr");

            // An area id and non-empty text are required; otherwise "-" is written.
            if (areaId == 0 || string.IsNullOrEmpty(text))
                Response.Write("-");
            else
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // Writes the batch's scalar. With id > 0 it updates the live item in that area
                    // and returns the id, whether or not a row matched. Otherwise it returns -1 if
                    // a live item with that same id already sits in the area, or inserts and
                    // returns @@IDENTITY. For example, id=0 and area=3 inserts a new item unless
                    // area 3 holds a live row with id 0.
                    Response.Write(SqlHelper.ExecuteScalar(conn, CommandType.Text,
                        string.Format(
                        "IF EXISTS ( SELECT 1 WHERE {0} > 0 ) " +
                        "BEGIN " +
                            "UPDATE [shop_page_areaitem] SET [istitle] = {2},[isimg]={3},[text]=@text,[href]=@href,[sort]={6},[isred]={7},[isbr]={8} WHERE [dele] = 0 AND [area_id] = {1} AND [id] = {0}; " +
                            "SELECT {0}; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "IF EXISTS(SELECT 1 FROM [shop_page_areaitem] WHERE [dele] = 0 AND [area_id] = {1} AND [id] = {0}) " +
                            "BEGIN " +
                                "SELECT -1;" +
                            "END " +
                            "ELSE " +
                            "BEGIN " +
                                "INSERT INTO [shop_page_areaitem] ([area_id], [istitle], [isimg], [text], [href], [sort], [isred], [isbr]) " +
                                "VALUES ({1}, {2}, {3}, @text, @href, {6}, {7}, {8}); " +
                                "SELECT @@IDENTITY; " +
                            "END " +
                        "END",
                        id, areaId, isTitle, isImg, text, href, sort, isRed, isBr),
                        new SqlParameter[]
                        {
                            new SqlParameter("@text", text),
                            new SqlParameter("@href", href ?? string.Empty)
                        }));
                }
            }
        }

        /// <summary>
        /// 删除分区
        /// </summary>
        private void DeleArea()
        {
            // An area can be soft-deleted only once all its items are gone.
            int id = RequestHelper.QueryInt("id");
            // The batch returns -1 while any item in the area still has [dele] = 0. Otherwise it
            // sets the area's [dele] to 1 and returns 1, whether or not a live area matched. An id
            // of 0 or less writes "-".
            Response.Write(id <= 0 ? "-" : SqlHelper.ExecuteScalar(
                    string.Format("IF EXISTS (SELECT 1 FROM [shop_page_areaitem] WHERE [dele] = 0 AND [area_id] = {0}) BEGIN " +
                    "SELECT -1; END ELSE BEGIN UPDATE [shop_page_area] SET [dele] = 1 WHERE [dele] = 0 AND [id] = {0}; " +
                    "SELECT 1; END", id)).ToString());
        }

        /// <summary>
        /// 编辑分区
        /// </summary>
        private void EditArea()
        {
            // Page and name are strings from the form, and model, id and sort are read as ints.
            string page = RequestHelper.FormString("page");
            int model = RequestHelper.FormInt("model"), id = RequestHelper.FormInt("id");
            string name = RequestHelper.FormString("name");
            int sort = RequestHelper.FormInt("sort");

            // Both page and name must be non-empty, otherwise "-" is written.
            if (string.IsNullOrEmpty(page) || string.IsNullOrEmpty(name))
                Response.Write("-");
            else
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // With id > 0 the update touches only a live area whose model_id and page also
                    // match, and then echoes the id. Otherwise the batch returns -1 if a live area
                    // already has the same page, model, name and sort, or inserts and returns
                    // @@IDENTITY. For example, posting page=index, model=2, name=Top, sort=1 twice
                    // with id=0 gives a new id, then -1.
                    Response.Write(SqlHelper.ExecuteScalar(conn, CommandType.Text,
                        string.Format(
                        "IF EXISTS ( SELECT 1 WHERE {0} > 0 ) " +
                        "BEGIN " +
                            "UPDATE [shop_page_area] SET [name] = @name, [sort] = {4} WHERE [dele] = 0 AND [id] = {0} AND [model_id] = {2} AND [page] = @page;" +
                            "SELECT {0}; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "IF EXISTS(SELECT 1 FROM [shop_page_area] WHERE [dele] = 0 AND [page] = @page AND [model_id] = {2} AND [name] = @name AND [sort] = {4}) " +
                            "BEGIN " +
                                "SELECT -1;" +
                            "END " +
                            "ELSE " +
                            "BEGIN " +
                                "INSERT INTO [shop_page_area] ([page], [model_id], [name], [sort]) " +
                                "VALUES (@page, {2}, @name, {4});" +
                                "SELECT @@IDENTITY; " +
                            "END " +
                        "END", id, page, model, name, sort),
                        new SqlParameter[]
                        {
                            new SqlParameter("@page", page),
                            new SqlParameter("@name", name)
                        }));
                }
            }
        }
    }
}
