/*
 * Serializable help topic: its id, the help category it belongs to, a title, content and an int
 * sort value.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 帮助主题
    /// </summary>
    [Serializable]
    public class help
    {
        public help()
        {
            // Title and content start as empty strings so that a new topic reads without null
            // checks. The ids and sort start at 0.
            title = "";
            content = "";
        }

        private int _id;
        /// <summary>
        /// 帮助编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Only the category id is stored, and it is 0 until assigned.
        /// </summary>
        private int _category_id;
        /// <summary>
        /// 所属帮助分类
        /// </summary>
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }

        private string _title;
        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _content;
        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// Any int is allowed, including negatives. This class does not order topics itself.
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
