/*
 * Serializable block of extra product information: an id, a numeric type, a title and a list of
 * extra entries. The constructor creates an empty list and an empty title, so callers can append
 * to or enumerate extras without a null check.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 产品扩展信息
    /// </summary>
    [Serializable]
    public class goods_extra
    {
        public goods_extra()
        {
            title = "";
            extras = new List<extra>();
        }

        private int _id;
        /// <summary>
        /// 扩展信息编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _type;
        /// <summary>
        /// 类型，1为文本，2为图文列表
        /// </summary>
        public int type
        {
            get { return _type; }
            set { _type = value; }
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

        /// <summary>
        /// Kept whatever the type value is. Nothing in this class fills or clears the list when
        /// type changes.
        /// </summary>
        private List<extra> _extras;
        /// <summary>
        /// 图文列表（type为2时由content的JSON得来）
        /// </summary>
        public List<extra> extras
        {
            get { return _extras; }
            set { _extras = value; }
        }
    }
}
