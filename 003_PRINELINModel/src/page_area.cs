/*
 * Serializable page area that groups display items. It holds an id, the page and model it belongs
 * to, a name, a sort value and two item lists. The constructor starts both strings empty and
 * creates both lists, so items can be added to title_items and content_items without null checks.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 页面区域
    /// </summary>
    [Serializable]
    public class page_area
    {
        public page_area()
        {
            page = "";
            name = "";
            title_items = new List<page_areaitem>();
            content_items = new List<page_areaitem>();
        }

        private int _id;
        /// <summary>
        /// 区域编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Identified by a string rather than an id, and empty until set.
        /// </summary>
        private string _page;
        /// <summary>
        /// 所属页面
        /// </summary>
        public string page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>
        /// An int id that is 0 until set.
        /// </summary>
        private int _model_id;
        /// <summary>
        /// 所属模型
        /// </summary>
        public int model_id
        {
            get { return _model_id; }
            set { _model_id = value; }
        }

        private string _name;
        /// <summary>
        /// 区域名称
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

        /// <summary>
        /// A fresh empty list per instance, so two areas never share an item list unless a caller
        /// assigns the same list to both.
        /// </summary>
        private List<page_areaitem> _title_items;
        /// <summary>
        /// 标题条目
        /// </summary>
        public List<page_areaitem> title_items
        {
            get { return _title_items; }
            set { _title_items = value; }
        }

        /// <summary>
        /// Also created empty by the constructor and separate from title_items.
        /// </summary>
        private List<page_areaitem> _content_items;
        /// <summary>
        /// 内容条目
        /// </summary>
        public List<page_areaitem> content_items
        {
            get { return _content_items; }
            set { _content_items = value; }
        }
    }
}
