/*
 * Carries one topic's data: the model it belongs to, its tag, name, cover, intro, recommend flag
 * and sort value. MsSql.Topic fills every property from a single live shop_topic row, and returns
 * null instead of an object when the id is zero or negative or no live row has it.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 专题
    /// </summary>
    [Serializable]
    public class topic
    {
        public topic()
        {
            // The four strings start empty so a topic built in code gives "" rather than null for
            // them; MsSql.Topic overwrites all of them from the row.
            tag = "";
            name = "";
            cover = "";
            intro = "";
        }

        private int _id;
        /// <summary>
        /// 专题编号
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

        private string _tag;
        /// <summary>
        /// 专题标签
        /// </summary>
        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        private string _name;
        /// <summary>
        /// 专题名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _cover;
        /// <summary>
        /// 专题封面
        /// </summary>
        public string cover
        {
            get { return _cover; }
            set { _cover = value; }
        }

        private string _intro;
        /// <summary>
        /// 专题介绍
        /// </summary>
        public string intro
        {
            get { return _intro; }
            set { _intro = value; }
        }

        private byte _isrecom;
        /// <summary>
        /// 是否推荐
        /// </summary>
        public byte isrecom
        {
            get { return _isrecom; }
            set { _isrecom = value; }
        }

        /// <summary>
        /// Copied from the sort column by MsSql.Topic; since that method reads one row by id, this
        /// value plays no part in how it picks the row.
        /// </summary>
        private int _sort;
        /// <summary>
        /// 排序值
        /// </summary>
        public int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
    }
}
