/*
 * Serializable holder for one product spec's id and name. The constructor sets name to an empty
 * string, so a new spec shows empty text rather than null until a caller assigns one.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 产品规格
    /// </summary>
    [Serializable]
    public class ProductSpec
    {
        public ProductSpec()
        {
            name = "";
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
    }
}
