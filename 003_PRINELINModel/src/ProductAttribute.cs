/*
 * Describes one attribute with its settings and the list of attrvalue entries it offers, and is
 * marked Serializable like the other models. The constructor gives every field a value, so a new
 * instance has an empty name string and an empty values list rather than nulls.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 分类属性表
    /// </summary>
    [Serializable]
    public class ProductAttribute
    {
        public ProductAttribute()
		{
            id = 0;
            name = "";
            type = 0;
            // search starts at 1 and sort at 9, not 0, so a new attribute has that search flag set
            // and a sort value of 9 until changed.
            search = 1;
            sort = 9;
            // Each instance gets its own list, so callers can Add values at once; assigning null
            // through the setter removes that guarantee.
            values = new List<attrvalue>();
		}

        private int _id;
        /// <summary>
        /// 属性编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 属性名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _type;
        /// <summary>
        /// 属性类型
        /// </summary>
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        private byte _search;
        /// <summary>
        /// 可搜索
        /// </summary>
        public byte search
        {
            get { return _search; }
            set { _search = value; }
        }

        private int _sort;
        /// <summary>
        /// 属性排序
        /// </summary>
        public int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        private List<attrvalue> _values;
        /// <summary>
        /// 属性可选值集合
        /// </summary>
        public List<attrvalue> values
        {
            get { return _values; }
            set { _values = value; }
        }        
    }
}
