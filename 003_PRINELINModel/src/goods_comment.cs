/*
 * Serializable record of one goods comment and its reply. It holds ids linking it to a goods item
 * and a member, the poster's name, title, content and reply text, two timestamps and a state byte.
 * The constructor sets all four text fields to empty strings, so a comment without a reply reads
 * as empty text rather than null.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 商品评论
    /// </summary>
    [Serializable]
    public class goods_comment
    {
        public goods_comment()
        {
            // Ids and state are left at 0, and both times stay at DateTime.MinValue until set.
            name = "";
            title = "";
            content = "";
            reply = "";
        }

        private int _id;
        /// <summary>
        /// 评论编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _goods_id;
        /// <summary>
        /// 商品编号
        /// </summary>
        public int goods_id
        {
            get { return _goods_id; }
            set { _goods_id = value; }
        }

        private int _user_id;
        /// <summary>
        /// 会员编号
        /// </summary>
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private string _name;
        /// <summary>
        /// 留言人
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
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

        private string _content;
        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        private string _reply;
        /// <summary>
        /// 回复
        /// </summary>
        public string reply
        {
            get { return _reply; }
            set { _reply = value; }
        }

        private DateTime _addtime;
        /// <summary>
        /// 留言时间
        /// </summary>
        public DateTime addtime
        {
            get { return _addtime; }
            set { _addtime = value; }
        }

        /// <summary>
        /// Left at DateTime.MinValue until assigned, just like addtime.
        /// </summary>
        private DateTime _replytime;
        /// <summary>
        /// 回复时间
        /// </summary>
        public DateTime replytime
        {
            get { return _replytime; }
            set { _replytime = value; }
        }

        /// <summary>
        /// As a byte, state can hold any value from 0 to 255. This class gives no meaning to
        /// particular values.
        /// </summary>
        private byte _state;
        /// <summary>
        /// 状态
        /// </summary>
        public byte state
        {
            get { return _state; }
            set { _state = value; }
        }
    }
}
