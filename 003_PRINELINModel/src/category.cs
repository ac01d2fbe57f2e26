using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 商品分类
    /// </summary>
    [Serializable]
    public class category
    {
        /// <summary>
        /// multi is not a column: MsSql.Category sets it to 1 when the category or its parent has live specs, so its goods are listed per colour item.
        /// </summary>
        public category()
        {
            name = "";
        }

        private int _id;
        /// <summary>
        /// 分类编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _model_id;
        /// <summary>
        /// 所属模型
        /// </summary>
        public int model_id
        {
            get { return _model_id; }
            set { _model_id = value; }
        }

        private int _parent_id;
        /// <summary>
        /// 上级分类，0为顶级
        /// </summary>
        public int parent_id
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        private string _name;
        /// <summary>
        /// 分类名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _sort;
        /// <summary>
        /// 排序值
        /// </summary>
        public int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        private byte _multi;
        /// <summary>
        /// 是否多规格（分类或其上级设置了规格），1为是
        /// </summary>
        public byte multi
        {
            get { return _multi; }
            set { _multi = value; }
        }
    }
}
