/*
 * Holds one delivery address. MsSql fills it in two ways: ToUserAddr copies a member's saved
 * shop_user_addr row, user_id and isdef included, while Order builds it from shop_order_addr,
 * copying user_id from the order and leaving isdef at its default 0. The same type is the address
 * of both a user and a shopcart.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 会员收货地址
    /// </summary>
    [Serializable]
    public class user_addr
    {
        public user_addr()
        {
            // Every text field starts empty, so an address made in code without some of them still
            // reads "" for those fields; isdef keeps the byte default 0.
            name = "";
            mobile = "";
            tele = "";
            addr = "";
            zip = "";
        }

        private int _id;
        /// <summary>
        /// 地址编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _user_id;
        /// <summary>
        /// 会员编号
        /// </summary>
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private string _name;
        /// <summary>
        /// 收货人
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _mobile;
        /// <summary>
        /// 手机
        /// </summary>
        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        private string _tele;
        /// <summary>
        /// 电话
        /// </summary>
        public string tele
        {
            get { return _tele; }
            set { _tele = value; }
        }

        private string _addr;
        /// <summary>
        /// 地址
        /// </summary>
        public string addr
        {
            get { return _addr; }
            set { _addr = value; }
        }

        private string _zip;
        /// <summary>
        /// 邮编
        /// </summary>
        public string zip
        {
            get { return _zip; }
            set { _zip = value; }
        }

        /// <summary>
        /// MsSql.User takes as the member's default the newest live row whose isdef is exactly 1;
        /// any other value is not treated as default there.
        /// </summary>
        private byte _isdef;
        /// <summary>
        /// 是否默认地址，1为默认
        /// </summary>
        public byte isdef
        {
            get { return _isdef; }
            set { _isdef = value; }
        }
    }
}
