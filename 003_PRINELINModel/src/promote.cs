/*
 * Serializable promotion record. It holds an id, an int type, a title starting empty, a recommend
 * flag, a threshold and an offer amount held as ints, a time-limit flag, and start and end times.
 * Numbers and flags start at 0, and both times at DateTime.MinValue, until assigned.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 促销活动
    /// </summary>
    [Serializable]
    public class promote
    {
        public promote()
        {
            title = "";
        }

        private int _id;
        /// <summary>
        /// 活动编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _type;
        /// <summary>
        /// 活动类型
        /// </summary>
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _title;
        /// <summary>
        /// 活动标题
        /// </summary>
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private byte _recom;
        /// <summary>
        /// 是否推荐
        /// </summary>
        public byte recom
        {
            get { return _recom; }
            set { _recom = value; }
        }

        /// <summary>
        /// An int, so only whole-number thresholds can be stored here.
        /// </summary>
        private int _sum;
        /// <summary>
        /// 满额
        /// </summary>
        public int sum
        {
            get { return _sum; }
            set { _sum = value; }
        }

        /// <summary>
        /// Also a whole number. This class does not say whether it is an amount, a count or a rate.
        /// </summary>
        private int _num;
        /// <summary>
        /// 优惠内容
        /// </summary>
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        /// <summary>
        /// A byte kept apart from the two times. Setting it does not change starttime or endtime.
        /// </summary>
        private byte _istime;
        /// <summary>
        /// 是否限时
        /// </summary>
        public byte istime
        {
            get { return _istime; }
            set { _istime = value; }
        }

        private DateTime _starttime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }

        /// <summary>
        /// This class itself does not require endtime to be later than starttime.
        /// </summary>
        private DateTime _endtime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
    }
}
