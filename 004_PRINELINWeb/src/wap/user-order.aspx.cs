/*
 * Lists the logged-in user's orders on the mobile site. During OnInit it requires a session user;
 * without one it shows a message with a login link and stops. Otherwise it reads that user's live
 * shop_order rows and maps each one into an order object in orders. orders stays null when there
 * is no user or no order. The loop fills only scalar fields, so every order's items list stays
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINELIN.Data;
using PRINELIN.Common;
using PRINELIN.Model;

namespace PRINELIN.Web.wap
{
    public class user_order : BasePage
    {
        protected List<order> orders;

        /// <summary>
        /// Only order is marked [Serializable]; order_item is not.
        /// </summary>
        [Serializable]
        public class order
        {
            private int _id;
            private string _no;
            private int _state;
            private decimal _total;
            private DateTime _datetime;
            List<order_item> _items;

            /// <summary>
            /// datetime is not set here and keeps DateTime.MinValue until assigned.
            /// </summary>
            public order()
            {
                this.id = 0;
                this.no = "";
                this.state = 0;
                this.total = 0;
                this.items = new List<order_item>();
            }

            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            public string no
            {
                get { return _no; }
                set { _no = value; }
            }

            public int state
            {
                get { return _state; }
                set { _state = value; }
            }

            public decimal total
            {
                get { return _total; }
                set { _total = value; }
            }

            public DateTime datetime
            {
                get { return _datetime; }
                set { _datetime = value; }
            }
            public  List<order_item> items
            {
                get { return _items; }
                set { _items = value; }
            }
        }

        /// <summary>
        /// Plain holder for a line item's id and name.
        /// </summary>
        public class order_item
        {
            int _id;
            string _name; public int id {
                get { return _id; }
                set { _id = value; }
            } public string name {
                get { return _name; }
                set { _name = value; }
            } 
        }

        protected user_order()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            // Base initialisation runs before session is read.
            base.OnInit(e);

            if (session.user == null)
            {
                ShowMessage(MessageType.info, "请登录后操作...", new Hashtable { { "登录", "login.aspx" } });
                return;
            }

            // No ORDER BY is given, so orders come back in whatever order the database returns
            // them.
            DataTable dt = SqlHelper.ExecuteDataTable("SELECT  [id], [state], [no], [total], [datetime] FROM [dbo].[shop_order] WHERE [dele] = 0 AND [user_id] = " + session.user.id);
            if (dt.Rows.Count == 0)
                return;
            
            orders = new List<order>();

            // Convert.ToInt32, ToDecimal and ToDateTime throw on a DBNull column, aborting the
            // page rather than skipping the row.
            foreach (DataRow dr in dt.Rows)
            {
                orders.Add(new order
                {
                    id = Convert.ToInt32(dr["id"]),
                    no = dr["no"].ToString(),
                    state = Convert.ToInt32(dr["state"]),
                    total = Convert.ToDecimal(dr["total"]),
                    datetime = Convert.ToDateTime(dr["datetime"])
                });
            }
        }
    }
}
