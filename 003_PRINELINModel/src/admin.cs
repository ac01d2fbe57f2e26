using System;
using System.Collections.Generic;

namespace PRINELIN.Model
{
    /// <summary>
    /// 管理员用户模型
    /// </summary>
    [Serializable]
    public class admin
    {
        /// <summary>
        /// There is no constructor, so auths and every string start null, unlike goods. Callers
        /// must check auths before iterating it.
        /// </summary>
        private int _id;
        /// <summary>
        /// 管理员编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _username;
        /// <summary>
        /// 管理员账户
        /// </summary>
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        private string _userpass;
        /// <summary>
        /// 管理员密码
        /// </summary>
        public string userpass
        {
            get { return _userpass; }
            set { _userpass = value; }
        }

        /// <summary>
        /// A byte defaults to 0, an operator, so an admin that is never set is checked against
        /// auths.
        /// </summary>
        private byte _super;
        /// <summary>
        /// 管理员权限，1为超级管理员（不查权限集合），0为操作员
        /// </summary>
        public byte super
        {
            get { return _super; }
            set { _super = value; }
        }

        private List<AdminPermission> _auths;
        /// <summary>
        /// 用户的权限集合
        /// </summary>
        public List<AdminPermission> auths
        {
            get { return _auths; }
            set { _auths = value; }
        }       

        /// <summary>
        /// Any nonzero value counts as locked, not only 1. The default of 0 reads as unlocked.
        /// </summary>
        private byte _islock;
        /// <summary>
        /// 是否锁定，0为正常，非0为锁定
        /// </summary>
        public byte islock
        {
            get { return _islock; }
            set { _islock = value; }
        }
    }
}
