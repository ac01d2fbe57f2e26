using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 规格值
    /// </summary>
    [Serializable]
    public class specvalue
    {
        /// <summary>
        /// The spec editor posts id, text and icon for each value, the same names as here and as the shop_spec_value columns.
        /// </summary>
        public specvalue()
        {
            text = "";
            icon = "";
        }

        private int _id;
        /// <summary>
        /// 规格值编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _spec_id;
        /// <summary>
        /// 所属规格
        /// </summary>
        public int spec_id
        {
            get { return _spec_id; }
            set { _spec_id = value; }
        }

        private string _text;
        /// <summary>
        /// 规格值名称
        /// </summary>
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        private string _icon;
        /// <summary>
        /// 规格值图标地址
        /// </summary>
        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
    }
}
