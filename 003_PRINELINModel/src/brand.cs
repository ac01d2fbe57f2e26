using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 品牌
    /// </summary>
    [Serializable]
    public class brand
    {
        /// <summary>
        /// Base of brandInfo. The Action pages send it as JSON, so the property names are the shop_brand columns.
        /// </summary>
        public brand()
        {
            name = "";
            alias = "";
            logo = "";
        }

        private int _id;
        /// <summary>
        /// 品牌编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _alias;
        /// <summary>
        /// 品牌别名
        /// </summary>
        public string alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        private string _logo;
        /// <summary>
        /// 品牌标志
        /// </summary>
        public string logo
        {
            get { return _logo; }
            set { _logo = value; }
        }
    }
}
