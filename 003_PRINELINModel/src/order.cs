using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 订单
    /// </summary>
    [Serializable]
    public class order
    {
        /// <summary>
        /// delivery, addr and items start non-null, so an order whose delivery or address rows are gone still reads as empty values.
        /// </summary>
        public order()
        {
            no = "";
            delivery = new delivery();
            addr = new user_addr();
            items = new List<cart_item>();
        }

        private int _id;
        /// <summary>
        /// 订单编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _no;
        /// <summary>
        /// 订单号
        /// </summary>
        public string no
        {
            get { return _no; }
            set { _no = value; }
        }

        private int _user_id;
        /// <summary>
        /// 会员编号，0为游客
        /// </summary>
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private byte _ispay;
        /// <summary>
        /// 是否已付款
        /// </summary>
        public byte ispay
        {
            get { return _ispay; }
            set { _ispay = value; }
        }

        private int _state;
        /// <summary>
        /// 订单状态（-99至5）
        /// </summary>
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        private decimal _total;
        /// <summary>
        /// 订单总额
        /// </summary>
        public decimal total
        {
            get { return _total; }
            set { _total = value; }
        }

        private DateTime _datetime;
        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime datetime
        {
            get { return _datetime; }
            set { _datetime = value; }
        }

        private delivery _delivery;
        /// <summary>
        /// 配送方式
        /// </summary>
        public delivery delivery
        {
            get { return _delivery; }
            set { _delivery = value; }
        }

        private user_addr _addr;
        /// <summary>
        /// 收货地址
        /// </summary>
        public user_addr addr
        {
            get { return _addr; }
            set { _addr = value; }
        }

        private List<cart_item> _items;
        /// <summary>
        /// 订单商品
        /// </summary>
        public List<cart_item> items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
