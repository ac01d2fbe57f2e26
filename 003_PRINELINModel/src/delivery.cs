/*
 * Serializable record of one delivery method. It holds an id, a name that starts as an empty
 * string, and the ids of the express company and payment method it links to.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 配送方式
    /// </summary>
    [Serializable]
    public class delivery
    {
        public delivery()
        {
            name = "";
        }

        private int _id;
        /// <summary>
        /// 配送方式编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 配送方式名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Only the express company's id is stored here, and it reads 0 until assigned.
        /// </summary>
        private int _express_id;
        /// <summary>
        /// 快递公司
        /// </summary>
        public int express_id
        {
            get { return _express_id; }
            set { _express_id = value; }
        }

        /// <summary>
        /// Stored as a bare int id, like express_id, and 0 until assigned.
        /// </summary>
        private int _payment_id;
        /// <summary>
        /// 支付方式
        /// </summary>
        public int payment_id
        {
            get { return _payment_id; }
            set { _payment_id = value; }
        }
    }
}
