/*
 * Loads one order by the number in the query string and preselects its delivery method in a
 * dropdown of undeleted delivery methods, for admins with ADMIN.MANAGE_2.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class OrderEdit : BaseAdminPage
    {
        protected PRINELIN.Model.order obj;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);

            string no = RequestHelper.QueryString("no");
            // The number check runs on every request, postbacks included, before anything else, so
            // any non-numeric no ends in the error message.
            if (!Utils.IsNumeric(no))
            {
                Utils.ShowInfo("订单号错误！", 3, "");
                return;
            }
            if (IsPostBack) return;

            //配送方式
            delivery.DataSource = SqlHelper.ExecuteDataTable("SELECT [id], [name] FROM [dbo].[shop_delivery] WHERE [dele] = 0 ORDER BY [sort]");
            delivery.DataTextField = "name";
            delivery.DataValueField = "id";
            delivery.DataBind();

            obj = MsSql.Order(no);
            if (obj == null)
            {
                Utils.ShowInfo("订单不存在！", 3, "");
                return;
            }
          
                delivery.SelectedValue = obj.delivery.id.ToString();
                
            
        }
    }
}
