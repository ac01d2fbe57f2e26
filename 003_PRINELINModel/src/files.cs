/*
 * A serializable entity made only of plain get/set properties with no logic. Every value is
 * whatever a caller last assigned, and field initializers supply the starting values.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 附件表 Model类
    /// </summary>
    [Serializable]
    public class files
    {
        #region Model

        /// <summary>
        /// id has no initializer, so it reads 0 until it is assigned.
        /// </summary>
        private long _id;
        /// <summary>
        /// id
        /// </summary>
        public long id
        {
            set { _id = value; }
            get { return _id; }
        }

        private int _admin_id = 0;
        /// <summary>
        /// admin_id
        /// </summary>
        public int admin_id
        {
            set { _admin_id = value; }
            get { return _admin_id; }
        }

        /// <summary>
        /// path and name start as empty strings, not null, but their setters still accept null.
        /// </summary>
        private string _path = "";
        /// <summary>
        /// path
        /// </summary>
        public string path
        {
            set { _path = value; }
            get { return _path; }
        }

        private string _name = "";
        /// <summary>
        /// name
        /// </summary>
        public string name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// ext has no initializer, so it starts null, unlike path and name.
        /// </summary>
        private string _ext;
        /// <summary>
        /// ext
        /// </summary>
        public string ext
        {
            set { _ext = value; }
            get { return _ext; }
        }

        /// <summary>
        /// web and wap both start at 0, and nothing limits them to any range.
        /// </summary>
        private int _web = 0;
        /// <summary>
        /// web
        /// </summary>
        public int web
        {
            set { _web = value; }
            get { return _web; }
        }

        private int _wap = 0;
        /// <summary>
        /// wap
        /// </summary>
        public int wap
        {
            set { _wap = value; }
            get { return _wap; }
        }

        /// <summary>
        /// DateTime.Now is read each time an instance is constructed, so addtime holds the object's
        /// local creation time until a caller overwrites it.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        /// <summary>
        /// addtime
        /// </summary>
        public DateTime addtime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }

        #endregion Model

    }
}
