/*
 * Binds all non-deleted brands, ordered by sort, to Repeater1 on first load after the eyAuth.产品管理
 * permission check; postbacks skip the query.
 */
using System;
using System.Data.SqlClient;
using PRINELIN.Data;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class BrandList : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            if (IsPostBack) return;

            // The whole DataSet is bound, so the repeater takes its rows from the first table.
            Repeater1.DataSource = SqlHelper.ExecuteDataSet(SqlHelper.ConnectionString,
                System.Data.CommandType.Text,
                "SELECT [id], [name], [alias], [logo], [url], [description], [sort] " +
                "FROM [dbo].[shop_brand] " +
                "WHERE [dele] = 0 " +
                "ORDER BY [sort]");
            Repeater1.DataBind();
        }
    }
}
