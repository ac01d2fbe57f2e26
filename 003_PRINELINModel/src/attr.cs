/*
 * Adds a category id to the inherited ProductAttribute members. An unset category_id reads as 0.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 分类属性：分类属性表的一行及其可选值
    /// </summary>
    [Serializable]
    public class attr : ProductAttribute
    {
        private int _category_id;
        /// <summary>
        /// 所属分类
        /// </summary>
        public int category_id
        {
            get { return _category_id; }
            set { _category_id = value; }
        }
    }
}
