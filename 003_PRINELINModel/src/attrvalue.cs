/*
 * Represents one selectable value of an attribute, holding its own id, the attr_id it belongs to
 * and the value text; ProductAttribute keeps a list of these.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 属性值模型
    /// </summary>
    [Serializable]
    public class attrvalue
    {
        /// <summary>
        /// All three fields start set, so value is an empty string rather than null, and attr_id is
        /// 0 until assigned.
        /// </summary>
        public attrvalue()
		{
            id = 0;
            attr_id = 0;
            value = "";
		}

        private int _id;
        /// <summary>
        /// 可选值编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _attr_id;
        /// <summary>
        /// 属性编号
        /// </summary>
        public int attr_id
        {
            get { return _attr_id; }
            set { _attr_id = value; }
        }

        private string _value;
        /// <summary>
        /// 属性可选值
        /// </summary>
        public string value
        {
            // Here value is the setter's implicit parameter, which shadows this property's own
            // name, so the incoming text is stored.
            get { return _value; }
            set { _value = value; }
        }
    }
}
