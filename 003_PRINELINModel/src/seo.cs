/*
 * A serializable entity that attaches a title, keywords and description to an object identified by
 * the obj_type and obj_id pair. It has plain get/set properties and no logic.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 栏目扩表 Model类
    /// </summary>
    [Serializable]
    public class seo
    {
        #region Model

        /// <summary>
        /// id has no initializer, so it starts at 0; obj_id below is set to 0 explicitly.
        /// </summary>
        private int _id;
        /// <summary>
        /// id
        /// </summary>
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }

        /// <summary>
        /// obj_type starts as an empty string rather than null.
        /// </summary>
        private string _obj_type = "";
        /// <summary>
        /// 区分类别
        /// </summary>
        public string obj_type
        {
            set { _obj_type = value; }
            get { return _obj_type; }
        }

        private int _obj_id = 0;
        /// <summary>
        /// 归属栏目ID
        /// </summary>
        public int obj_id
        {
            set { _obj_id = value; }
            get { return _obj_id; }
        }

        /// <summary>
        /// title, keywords and description all start empty, so a new instance reads as blank text
        /// unless a caller assigns null.
        /// </summary>
        private string _title = "";
        /// <summary>
        /// 栏目名
        /// </summary>
        public string title
        {
            set { _title = value; }
            get { return _title; }
        }

        private string _keywords = "";
        /// <summary>
        /// 标签
        /// </summary>
        public string keywords
        {
            set { _keywords = value; }
            get { return _keywords; }
        }

        private string _description = "";
        /// <summary>
        /// 摘要
        /// </summary>
        public string description
        {
            set { _description = value; }
            get { return _description; }
        }

        #endregion Model

    }
}
