/*
 * Holds one permission as a serializable record of id, name and folder; admin keeps a list of
 * these in auths, and adminInfo inherits that list.
 */
using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 用户权限集合
    /// </summary>
    [Serializable]
    public class AdminPermission
    {
        /// <summary>
        /// With no constructor, id starts at 0 and name and folder start at null until assigned.
        /// </summary>
        private int _id;
        /// <summary>
        /// 权限编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        /// <summary>
        /// 权限名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _folder;
        /// <summary>
        /// 权限标识
        /// </summary>
        public string folder
        {
            get { return _folder; }
            set { _folder = value; }
        }
    }
}
