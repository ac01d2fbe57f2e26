/*
 * Serializable entry of a page area. It holds ids for itself and its area, byte flags for title,
 * image, red and line break, a text that is either words or an image address, a link and a sort
 * value. The constructor sets text and href to empty strings. Every flag starts at 0.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 页面区域条目
    /// </summary>
    [Serializable]
    public class page_areaitem
    {
        public page_areaitem()
        {
            text = "";
            href = "";
        }

        private int _id;
        /// <summary>
        /// 条目编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Holds the id of the owning area and is 0 until assigned.
        /// </summary>
        private int _area_id;
        /// <summary>
        /// 所属区域
        /// </summary>
        public int area_id
        {
            get { return _area_id; }
            set { _area_id = value; }
        }

        private byte _istitle;
        /// <summary>
        /// 是否标题条目，1为标题
        /// </summary>
        public byte istitle
        {
            get { return _istitle; }
            set { _istitle = value; }
        }

        /// <summary>
        /// Only this flag tells whether text holds words or an image address. The text itself is
        /// stored the same way in both cases.
        /// </summary>
        private byte _isimg;
        /// <summary>
        /// 是否图片，1为图片（text为图片地址）
        /// </summary>
        public byte isimg
        {
            get { return _isimg; }
            set { _isimg = value; }
        }

        private string _text;
        /// <summary>
        /// 文字或图片地址
        /// </summary>
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Starts as an empty string, not null, so callers can print it without a check.
        /// </summary>
        private string _href;
        /// <summary>
        /// 链接
        /// </summary>
        public string href
        {
            get { return _href; }
            set { _href = value; }
        }

        private int _sort;
        /// <summary>
        /// 排序值
        /// </summary>
        public int sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// A byte, so values other than 0 and 1 can be stored. Only 1 is given a meaning by the
        /// field's own comment.
        /// </summary>
        private byte _isred;
        /// <summary>
        /// 是否红色，1为红色
        /// </summary>
        public byte isred
        {
            get { return _isred; }
            set { _isred = value; }
        }

        /// <summary>
        /// Same rule as isred: a byte that starts at 0, with only 1 given a meaning.
        /// </summary>
        private byte _isbr;
        /// <summary>
        /// 其后是否换行，1为换行
        /// </summary>
        public byte isbr
        {
            get { return _isbr; }
            set { _isbr = value; }
        }
    }
}
