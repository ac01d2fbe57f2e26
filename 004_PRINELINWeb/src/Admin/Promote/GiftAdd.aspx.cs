/*
 * Creates or edits a promotional gift in shop_gift. On first load with an id in the query string,
 * the form is filled from the stored row; without an id the blank form is shown. On postback Save
 * reads the posted values and validates them. It then runs one SQL batch that either updates the
 * gift or inserts a new one after a duplicate-name check, and reports the outcome through
 * Utils.ShowInfo. The same query-string id drives both the fill branch and the save branch.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Promote
{
    public class GiftAdd : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText cover;
        protected HtmlInputCheckBox enable;
        protected HtmlInputText sort;
        protected HtmlInputText num;
        protected HtmlInputText store;
        protected HtmlInputText weight;
        protected HtmlTextArea remarks;

        protected HtmlInputCheckBox istime;
        protected HtmlInputText starttime;
        protected HtmlInputText endtime;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.促销);
            // An id of 0 means a new gift; a positive id selects the row to edit, both when
            // filling the form and when saving.
            var giftId = RequestHelper.QueryInt("id");
            if (IsPostBack) Save(giftId);
            else
            {
                if (giftId == 0) return;
                // Only the columns the form shows are selected; the using block disposes the table
                // once the fields are copied.
                using (var dt = SqlHelper.ExecuteDataSet(GenSql.SqlById("[shop_gift]", "[name], [cover], [enable], [sort], [num], [store], [weight], [remarks], [istime], [starttime], [endtime]", giftId)).Tables[0])
                {
                    // An id that matches no row shows an error page with a link back to Gift.aspx
                    // instead of an empty form.
                    if (dt.Rows.Count == 0)
                    {
                        Utils.PageMessage("错误", "参数错误，赠品不存在！", new Hashtable { { "赠品管理", "Gift.aspx" } });
                        return;
                    }

                    name.Value = dt.Rows[0]["name"].ToString();
                    cover.Value = dt.Rows[0]["cover"].ToString();
                    // Flags are stored as bytes; only the value 1 ticks the box, so 0 leaves it
                    // clear.
                    enable.Checked = Convert.ToByte(dt.Rows[0]["enable"]) == 1;
                    sort.Value = dt.Rows[0]["sort"].ToString();

                    num.Value = dt.Rows[0]["num"].ToString();
                    store.Value = dt.Rows[0]["store"].ToString();
                    weight.Value = dt.Rows[0]["weight"].ToString();
                    remarks.Value = dt.Rows[0]["remarks"].ToString();


                    istime.Checked = Convert.ToByte(dt.Rows[0]["istime"]) == 1;
                    starttime.Value = dt.Rows[0]["starttime"].ToString();
                    endtime.Value = dt.Rows[0]["endtime"].ToString();
                }
            }
        }

        /// <summary>
        /// Takes its values from the posted form by field name rather than from the server
        /// controls, so these names must match the inputs in the markup.
        /// </summary>
        void Save(int giftId)
        {
            var name = RequestHelper.FormString("name");
            var enable = RequestHelper.FormByte("enable");
            var sort = RequestHelper.FormInt("sort");
            var num = RequestHelper.FormInt("num");
            var store = RequestHelper.FormInt("store");
            var weight = RequestHelper.FormInt("weight");
            var cover = RequestHelper.FormString("cover");
            var remarks = RequestHelper.FormString("remarks");

            var istime = RequestHelper.FormByte("istime");

            var startTime = RequestHelper.FormString("starttime");
            var endTime = RequestHelper.FormString("endtime");

            // Each check stops at the first failure and shows its message; nothing is written to
            // the database in that case.
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("名称不能为空！", 1, "about:blank");
                return;
            }
            // Only a count of exactly zero is rejected here.
            if (num == 0)
            {
                Utils.ShowInfo("赠送数量不能为0！", 1, "about:blank");
                return;
            }
            // Dates are checked only when the timed flag is 1; otherwise the posted strings are
            // stored as they are, empty included.
            if (istime == 1 && (!Utils.IsDateTime(startTime) || !Utils.IsDateTime(endTime)))
            {
                Utils.ShowInfo("活动时间段输入错误！", 1, "about:blank");
                return;
            }

            object result;
            using (var sqlCon = new SqlConnection(SqlHelper.ConnectionString))
            {
                // The batch branches on @id. A positive id updates the matching non-deleted row
                // and selects @id back. Otherwise it selects -1 if a non-deleted gift already has
                // this name, or inserts the row and selects @@IDENTITY. So the scalar is the saved
                // id, or -1 for a duplicate.
                var cmd = new SqlCommand(
                    "IF EXISTS (SELECT 1 WHERE @id > 0) " +
                    "BEGIN " +
                        "UPDATE [dbo].[shop_gift] SET [name] = @name, [cover] = @cover, [enable] = @enable, [sort] = @sort, [num] = @num, [store] = @store, [weight] = @weight, [remarks] = @remarks, [istime] = @istime, [starttime] = @starttime, [endtime] = @endtime  WHERE [dele] = 0 AND [id] = @id; SELECT @id; " +
                    "END " +
                    "ELSE " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [dbo].[shop_gift] WHERE [dele] = 0 AND [name] = @name) " +
                        "BEGIN " +
                        "SELECT -1; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "INSERT INTO [dbo].[shop_gift] ([name], [cover], [enable], [sort], [num], [store], [weight], [remarks], [istime], [starttime], [endtime]) VALUES " +
                            "(@name, @cover, @enable, @sort, @num, @store, @weight, @remarks, @istime, @starttime, @endtime);SELECT @@IDENTITY; " +
                        "END " +
                    "END", sqlCon);
                cmd.Parameters.AddWithValue("@id", giftId);
                // Null strings become empty strings because SqlClient treats a parameter whose
                // value is null as not supplied.
                cmd.Parameters.AddWithValue("@name", name ?? "");
                cmd.Parameters.AddWithValue("@cover", cover ?? "");
                cmd.Parameters.AddWithValue("@enable", enable);
                cmd.Parameters.AddWithValue("@sort", sort);
                cmd.Parameters.AddWithValue("@num", num);
                cmd.Parameters.AddWithValue("@store", store);
                cmd.Parameters.AddWithValue("@weight", weight);
                cmd.Parameters.AddWithValue("@remarks", remarks ?? "");
                cmd.Parameters.AddWithValue("@istime", istime);
                cmd.Parameters.AddWithValue("@starttime", startTime ?? "");
                cmd.Parameters.AddWithValue("@endtime", endTime ?? "");
                sqlCon.Open();
                // ExecuteScalar returns the first column of the first row from whichever SELECT
                // the batch reached.
                result = cmd.ExecuteScalar();
            }
            // Both the int @id and the numeric @@IDENTITY are turned into text and parsed; for
            // example, an identity of 15 gives "15", which becomes 15.
            var giftIdNew = Convert.ToInt32(result.ToString());
            // -1 is the batch's duplicate-name marker; a positive value means the save worked, and
            // the success message leads to Gift.aspx.
            if (giftIdNew == -1)
            {
                Utils.ShowInfo("该促销活动已经存在！", 1, "about:blank");
            }
            else if (giftIdNew == 0)
            {
                Utils.ShowInfo("提交失败，请重试！", 1, "about:blank");
            }
            else
            {
                Utils.ShowInfo("成功！", 2, "Gift.aspx");
            }
        }
    }
}
