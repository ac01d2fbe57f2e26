/*
 * Creates or edits a promotion in shop_promote. On first load with an id, the form is filled from
 * the stored row. On postback Save checks the offer value against the promotion type and checks
 * the time window. It then runs one SQL batch that updates by id, or inserts after a duplicate
 * check on type plus title. The outcome is shown with Utils.ShowInfo, which leads back to
 * Main.aspx on success.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Promote
{
    public class PromoteAdd : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList type;
        protected HtmlInputText num;
        protected HtmlInputText title;
        protected HtmlInputCheckBox enable;
        protected HtmlInputCheckBox recom;
        protected HtmlInputText sum;

        protected HtmlInputCheckBox istime;
        protected HtmlInputText starttime;
        protected HtmlInputText endtime;

        protected HtmlTextArea remarks;
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.促销);
            // An id of 0 means a new promotion; a positive id is the row to fill and later update.
            var promoteId = RequestHelper.QueryInt("id");
            if (IsPostBack) Save(promoteId);
            else
            {
                if (promoteId == 0) return;
                using (var dt = SqlHelper.ExecuteDataSet(GenSql.SqlById("[shop_promote]", "[type], [title], [enable], [recom], [sum], [num], [istime], [starttime], [endtime], [remarks]", promoteId)).Tables[0])
                {
                    // A missing row shows an error page linking to Main.aspx instead of an empty
                    // form.
                    if (dt.Rows.Count == 0)
                    {
                        Utils.PageMessage("参数错误", "参数错误，活动信息不存在！", new Hashtable { { "活动管理", "Main.aspx" } });
                        return;
                    }
                    // The dropdown must already contain an item whose value equals the stored
                    // type.
                    type.SelectedValue = dt.Rows[0]["type"].ToString();
                    num.Value = dt.Rows[0]["num"].ToString();
                    title.Value = dt.Rows[0]["title"].ToString();
                    // Byte flags tick their checkbox only when the stored value is 1.
                    enable.Checked = Convert.ToByte(dt.Rows[0]["enable"]) == 1;
                    recom.Checked = Convert.ToByte(dt.Rows[0]["recom"]) == 1;
                    sum.Value = dt.Rows[0]["sum"].ToString();

                    istime.Checked = Convert.ToByte(dt.Rows[0]["istime"]) == 1;
                    starttime.Value = dt.Rows[0]["starttime"].ToString();
                    endtime.Value = dt.Rows[0]["endtime"].ToString();
                    remarks.Value = dt.Rows[0]["remarks"].ToString();
                }
            }
        }
        /// <summary>
        /// Reads every value from the posted form by name, so the field names here must match the
        /// markup.
        /// </summary>
        void Save(int promoteId)
        {
            var type = RequestHelper.FormInt("type");
            var title = RequestHelper.FormString("title");
            var enable = RequestHelper.FormByte("enable");
            var recom = RequestHelper.FormByte("recom");
            var sum = RequestHelper.FormInt("sum");
            var num = RequestHelper.FormInt("num");

            // Type 1 forces num to 0 whatever was posted. Type 2 needs num from 1 to 100
            // inclusive: 85 passes, while 0 or 101 fail.
            if (type == 1)
            {
                num = 0;
            }
            else if (type == 2)
            {
                if (num < 1 || num > 100)
                {
                    Utils.ShowInfo("优惠内容填写错误~", 1, "about:blank");
                    return;
                }
            }
            // Types 3, 4 and 5 only need a nonzero num; any other type value is not checked
            // against num.
            if ((type == 3 || type == 4 || type == 5) && num == 0)
            {
                Utils.ShowInfo("优惠内容填写错误~", 1, "about:blank");
                return;
            }

            var istime = RequestHelper.FormByte("istime");
            var startTime = RequestHelper.FormString("starttime");
            var endTime = RequestHelper.FormString("endtime");

            // With the timed flag set, both dates must parse and the end may not come before the
            // start; an end equal to the start passes.
            if (istime == 1)
            {
                if (!Utils.IsDateTime(startTime) || !Utils.IsDateTime(endTime))
                {
                    Utils.ShowInfo("活动时间段输入错误！", 1, "about:blank");
                    return;
                }
                if (Convert.ToDateTime(endTime) < Convert.ToDateTime(startTime))
                {
                    Utils.ShowInfo("活动时间段输入错误！", 1, "about:blank");
                    return;
                }
            }
            else
            {
                // Untimed promotions store the current server time, formatted yyyy-MM-dd HH:mm:ss,
                // in both date columns.
                startTime = endTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            var remarks = RequestHelper.FormString("remarks");

            object result;
            using (var sqlCon = new SqlConnection(SqlHelper.ConnectionString))
            {
                // A positive @id updates the non-deleted row and selects @id back. Otherwise the
                // batch selects -1 when a non-deleted promotion has the same type and title, so
                // the same title under another type is accepted. If neither applies, it inserts
                // and selects @@IDENTITY.
                var cmd = new SqlCommand(
                    "IF EXISTS (SELECT 1 WHERE @id > 0) " +
                    "BEGIN " +
                        "UPDATE [dbo].[shop_promote] SET [type] = @type, [title] = @title, [enable] = @enable, [recom] = @recom, [sum] = @sum, [num] = @num, [istime] = @istime, [starttime] = @starttime, [endtime] = @endtime, [remarks] = @remarks WHERE [dele] = 0 AND [id] = @id; SELECT @id; " +
                    "END " +
                    "ELSE " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [dbo].[shop_promote] WHERE [dele] = 0 AND [type] = @type AND [title] = @title) " +
                        "BEGIN " +
                        "SELECT -1; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "INSERT INTO [dbo].[shop_promote] ([type], [title], [enable], [recom], [sum], [num], [istime], [starttime], [endtime], [remarks]) VALUES (@type, @title, @enable, @recom, @sum, @num, @istime, @starttime, @endtime, @remarks); SELECT @@IDENTITY; " +
                        "END " +
                    "END", sqlCon);
                // Parameters bind by name, so adding @recom last does not affect the statement.
                cmd.Parameters.AddWithValue("@id", promoteId);
                cmd.Parameters.AddWithValue("@type", type);
                cmd.Parameters.AddWithValue("@title", title ?? "");
                cmd.Parameters.AddWithValue("@enable", enable);
                cmd.Parameters.AddWithValue("@sum", sum);
                cmd.Parameters.AddWithValue("@num", num);
                cmd.Parameters.AddWithValue("@istime", istime);
                // Empty strings replace nulls because a null parameter value counts as not
                // supplied.
                cmd.Parameters.AddWithValue("@starttime", startTime ?? "");
                cmd.Parameters.AddWithValue("@endtime", endTime ?? "");
                cmd.Parameters.AddWithValue("@remarks", remarks ?? "");
                cmd.Parameters.AddWithValue("@recom", recom);
                sqlCon.Open();
                result = cmd.ExecuteScalar();
            }
            // The scalar is parsed from its text form; -1 means a duplicate, and a positive value
            // is the saved id.
            var promoteIdNew = Convert.ToInt32(result.ToString());
            if (promoteIdNew == -1)
            {
                Utils.ShowInfo("该促销活动已经存在！", 1, "about:blank");
            }
            else if (promoteIdNew == 0)
            {
                Utils.ShowInfo("提交失败，请重试！", 1, "about:blank");
            }
            else
            {
                Utils.ShowInfo("成功！", 2, "Main.aspx");
            }
        }
    }
}
