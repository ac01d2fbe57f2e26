/*
 * Loads one order of the signed-in user for a WAP page and keeps it in O for display. OnInit runs
 * four steps in order: session check, order row by id and owner, address row by order number, then
 * the item rows. Each failing step shows a message with a link onward and returns, so later steps
 * never run. The nested classes are plain property holders; order always starts with a non-null
 * address and an empty item list.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;

using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.wap
{
    public class user_orderinfo : BasePage
    {
        protected user_orderinfo()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Returning leaves O null, since O is assigned only after the order row is found.
            if (session.user == null)
            {
                ShowMessage(MessageType.info, "请登录后操作...", new Hashtable {
                    {"登录", "login.aspx"}
                });
                return;
            }

            int id = RequestHelper.QueryInt("id");
            // A zero id is rejected before any query runs.
            if (id == 0)
            {
                ShowMessage(MessageType.info, "参数错误...", new Hashtable {
                    {"订单列表", "user_order.aspx"}
                });
                return;
            }
            // Filtering on both user_id and id makes another user's order look the same as a
            // missing one; rows with dele other than 0 are skipped too.
            DataRow row = SqlHelper.ExecuteDataRow(
                string.Format("SELECT "
                + " [id], [state], [no], [total], [datetime] "
                + "FROM [dbo].[shop_order] WHERE [dele] = 0 AND [user_id] = {0} AND [id] = {1}"
                , session.user.id, id));
            if (row == null)
            {
                ShowMessage(MessageType.info, "订单不存在...", new Hashtable {
                    {"订单列表", "user_order.aspx"}
                });
                return;
            }
            // From here O is set, so a failure in a later step leaves it holding the default
            // address or an empty item list.
            O = new order()
            {
                id = Convert.ToInt32(row["id"]),
                no = row["no"].ToString(),
                state = Convert.ToInt32(row["state"]),
                total = Convert.ToDecimal(row["total"]),
                datetime = Convert.ToDateTime(row["datetime"])
            };
            // The address and the items are matched by order number, not by id, with single quotes
            // doubled for the string literal.
            row = SqlHelper.ExecuteDataRow(
                string.Format("SELECT "
                + " [id], [name], [mobile], [tele], [addr], [zip] "
                + "FROM [dbo].[shop_order_addr] WHERE [dele] = 0 AND [order_no] = '{0}'"
                , O.no.Replace("'", "''")));
            if (row == null)
            {
                ShowMessage(MessageType.info, "订单信息错误...", new Hashtable {
                    {"订单列表", "user_order.aspx"}
                });
                return;
            }
            // Only id, name and addr are copied from the address row.
            O.addr = new order_item_addr()
            {
                id = Convert.ToInt32(row["id"]),
                name = row["name"].ToString(),
                addr = row["addr"].ToString()
            };

            DataTable dtItems = SqlHelper.ExecuteDataTable(
                string.Format(
                    "SELECT [id], [order_no], [goods_id], [item_id], [name], [no], [color], [size], [price], [num], [weight], [cover] "
                    + "FROM [dbo].[shop_order_item] WHERE [dele] = 0 AND [order_no] = '{0}'"
                    , O.no.Replace("'", "''")));
            // An order with no item rows is treated as an error.
            if(dtItems.Rows.Count == 0)
            {
                ShowMessage(MessageType.info, "订单信息错误...", new Hashtable {
                    {"订单列表", "user_order.aspx"}
                });
                return;
            }
            foreach (DataRow item in dtItems.Rows)
            {
                // One order_item per row, keeping the row order of the result.
                O.items.Add(new order_item() { 
                   id = Convert.ToInt32(item["id"]), 
                   goods_id = Convert.ToInt32(item["goods_id"]),
                   item_id = Convert.ToInt32(item["item_id"]),
                   name = item["name"].ToString(),
                   num = Convert.ToInt32(item["num"]),
                   color = item["color"].ToString(),
                   size = item["size"].ToString()
                });
            }
        }

        /// <summary>
        /// Null until the order row has been read.
        /// </summary>
        protected order O;

        [Serializable]
        public class order
        {
            private int _id;
            public int id
            {
                get { return this._id; }
                set { this._id = value; }
            }
            private string _no;
            public string no
            {
                get { return this._no; }
                set { this._no = value; }
            }
            private int _state;
            public int state
            {
                get { return this._state; }
                set { this._state = value; }
            }
            private decimal _total;
            public decimal total
            {
                get { return this._total; }
                set { this._total = value; }
            }
            private DateTime _datetime;
            public DateTime datetime
            {
                get { return this._datetime; }
                set { this._datetime = value; }
            }

            private order_item_addr _addr;
            public order_item_addr addr
            {
                get { return this._addr; }
                set { this._addr = value; }
            }


            private List<order_item> _items;
            public List<order_item> items
            {
                get { return this._items; }
                set { this._items = value; }
            }

            /// <summary>
            /// Creating addr and items here means code reading a new order never meets null for
            /// them.
            /// </summary>
            public order()
            {
                this.id = 0;
                this.no = "";
                this.state = 0;
                this.total = 0;
                this.addr = new order_item_addr();
                this.items = new List<order_item>();
            }
        }

        /// <summary>
        /// One line of an order as copied from a shop_order_item row.
        /// </summary>
        public class order_item
        {
            private int _id;
            public int id
            {
                get { return this._id; }
                set { this._id = value; }
            }
            private int _goods_id;
            public int goods_id
            {
                get { return this._goods_id; }
                set { this._goods_id = value; }
            }
            private int _item_id;
            public int item_id
            {
                get { return this._item_id; }
                set { this._item_id = value; }
            }
            private string _name;
            public string name
            {
                get { return this._name; }
                set { this._name = value; }
            }
            private string _color;
            public string color
            {
                get { return this._color; }
                set { this._color = value; }
            }
            private string _size;
            public string size
            {
                get { return this._size; }
                set { this._size = value; }
            }
            private int _num;
            public int num
            {
                get { return this._num; }
                set { this._num = value; }
            }
        }

        /// <summary>
        /// The subset of a shop_order_addr row that this page copies.
        /// </summary>
        public class order_item_addr
        {
            private int _id;
            public int id
            {
                get { return this._id; }
                set { this._id = value; }
            }
            private string _name;
            public string name
            {
                get { return this._name; }
                set { this._name = value; }
            }
            private string _addr;
            public string addr
            {
                get { return this._addr; }
                set { this._addr = value; }
            }
        }
    }
}
