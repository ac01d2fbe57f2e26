/*
 * Describes one product spec and the values a shopper can choose from it. MsSql.LoadSpecs first
 * builds these from live shop_spec rows, then reads every live shop_spec_value row for those ids
 * in one query and appends each to its spec's values list. The icon and color bytes are copied
 * from the row with Convert.ToByte as stored.
 */
using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 规格
    /// </summary>
    [Serializable]
    public class spec
    {
        public spec()
        {
            name = "";
            note = "";
            // values starts empty rather than null because MsSql.LoadSpecs calls values.Add
            // directly for each value row, and the strings start empty so a new spec never hands
            // out null text.
            values = new List<specvalue>();
        }

        private int _id;
        /// <summary>
        /// 规格编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 规格名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _note;
        /// <summary>
        /// 规格备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }

        private byte _icon;
        /// <summary>
        /// 显示方式，0为文字，1为图片
        /// </summary>
        public byte icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        private byte _color;
        /// <summary>
        /// 规格类型，1为颜色，0为尺寸
        /// </summary>
        public byte color
        {
            get { return _color; }
            set { _color = value; }
        }

        private List<specvalue> _values;
        /// <summary>
        /// 规格值集合
        /// </summary>
        public List<specvalue> values
        {
            get { return _values; }
            set { _values = value; }
        }
    }
}
