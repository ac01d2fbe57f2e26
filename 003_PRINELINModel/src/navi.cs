using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 导航（通用模型）
    /// </summary>
    [Serializable]
    public class navi
    {
        /// <summary>
        /// Base of model. Loaded from shop_model by MsSql.Navis and MsSql.Model; kept in the cache, so it is serializable.
        /// </summary>
        public navi()
        {
            name = "";
            logo = "";
            link = "";
        }

        private int _id;
        /// <summary>
        /// 模型编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 导航名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _logo;
        /// <summary>
        /// 导航图标
        /// </summary>
        public string logo
        {
            get { return _logo; }
            set { _logo = value; }
        }

        private byte _islink;
        /// <summary>
        /// 是否外链，1为外链
        /// </summary>
        public byte islink
        {
            get { return _islink; }
            set { _islink = value; }
        }

        private string _link;
        /// <summary>
        /// 外链地址
        /// </summary>
        public string link
        {
            get { return _link; }
            set { _link = value; }
        }

        private byte _isbr;
        /// <summary>
        /// 其后是否换行，1为换行
        /// </summary>
        public byte isbr
        {
            get { return _isbr; }
            set { _isbr = value; }
        }
    }
}
