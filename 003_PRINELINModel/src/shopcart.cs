/*
 * Holds one shopper's cart: the delivery address picked for it and the list of cart items.
 * MsSql.Session(string) sets an empty cart on any session it loads whose JSON had none.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 购物车
    /// </summary>
    [Serializable]
    public class shopcart
    {
        public shopcart()
        {
            // items starts as an empty list so code can add to it at once, while addr stays null
            // until an address is assigned.
            items = new List<cart_item>();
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
        /// 购物车商品
        /// </summary>
        public List<cart_item> items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
