/*
 * Extends the admin account with profile text, registration and last-visit times, the last IP, a
 * login count and remarks. Because it inherits admin, one object also carries the credentials, the
 * super and lock flags and the auths list. No constructor is defined, so strings start null,
 * logins starts at 0 and both times start at DateTime.MinValue.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 管理员模型
    /// </summary>
    [Serializable]
    public class adminInfo : admin
    {
        private string _usernick;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string usernick
        {
            get { return _usernick; }
            set { _usernick = value; }
        }

        /// <summary>
        /// number is a string kept apart from the inherited int id, though both carry the same
        /// 管理员编号 label; neither is derived from the other here.
        /// </summary>
        private string _number;
        /// <summary>
        /// 管理员编号
        /// </summary>
        public string number
        {
            get { return _number; }
            set { _number = value; }
        }

        private string _department;
        /// <summary>
        /// 管理员部门
        /// </summary>
        public string department
        {
            get { return _department; }
            set { _department = value; }
        }   

        /// <summary>
        /// DateTime cannot be null, so an unset addtime or lasttime reads as DateTime.MinValue.
        /// </summary>
        private DateTime _addtime;
        /// <summary>
        /// 用户注册时间
        /// </summary>
        public DateTime addtime
        {
            get { return _addtime; }
            set { _addtime = value; }
        }

        private DateTime _lasttime;
        /// <summary>
        /// 最后访问时间
        /// </summary>
        public DateTime lasttime
        {
            get { return _lasttime; }
            set { _lasttime = value; }
        }

        private string _lastip;
        /// <summary>
        /// 当前用户IP
        /// </summary>
        public string lastip
        {
            get { return _lastip; }
            set { _lastip = value; }
        }

        private int _logins;
        /// <summary>
        /// 登录次数
        /// </summary>
        public int logins
        {
            get { return _logins; }
            set { _logins = value; }
        }

        private string _remarks;
        /// <summary>
        /// 备注信息
        /// </summary>
        public string remarks
        {
            get { return _remarks; }
            set { _remarks = value; }
        }
    }
}
