/*
 * Looks up the order named by the no query value during OnInit, before the page's load events, so
 * the markup can read O, Info and no. A missing number leaves O null and Info empty. An unknown
 * number leaves O null and sets Info to the not-found message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Model;
using PRINELIN.Data;

namespace PRINELIN.Web.wap
{
    public class myorder : BasePage
    {
        protected PRINELIN.Model.order O = null;
        protected string Info = "";
        protected string no = "";
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            #region 参数判断
            no = RequestHelper.QueryString("no");
            if (string.IsNullOrEmpty(no))
            { 
                return;
            }
            #endregion

            #region 订单属性
            O = PRINELIN.Data.MsSql.Order(no);
            if (O == null)
            {
                Info = "订单号码有误，请确认后重试...";
                return;
            }
            #endregion
        }
    }
}
