using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 会员
    /// </summary>
    [Serializable]
    public class user
    {
        /// <summary>
        /// Kept in the shopper's session and saved with it as JSON. addr is the live default address, or null when the member has none.
        /// </summary>
        public user()
        {
            name = "";
            mobile = "";
            password = "";
        }

        private int _id;
        /// <summary>
        /// 会员编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _group_id;
        /// <summary>
        /// 会员分组
        /// </summary>
        public int group_id
        {
            get { return _group_id; }
            set { _group_id = value; }
        }

        private string _name;
        /// <summary>
        /// 呢称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _mobile;
        /// <summary>
        /// 手机号码（账号）
        /// </summary>
        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        private string _password;
        /// <summary>
        /// 密码（MD5，大写十六进制）
        /// </summary>
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        private int _score;
        /// <summary>
        /// 积分
        /// </summary>
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        private int _gold;
        /// <summary>
        /// 金币
        /// </summary>
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }

        private decimal _money;
        /// <summary>
        /// 余额
        /// </summary>
        public decimal money
        {
            get { return _money; }
            set { _money = value; }
        }

        private user_addr _addr;
        /// <summary>
        /// 默认收货地址
        /// </summary>
        public user_addr addr
        {
            get { return _addr; }
            set { _addr = value; }
        }
    }
}
