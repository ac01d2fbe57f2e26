using System;

namespace PRINELIN.Model
{
    /// <summary>
    /// 商品图片
    /// </summary>
    [Serializable]
    public class goods_image
    {
        /// <summary>
        /// The upload list file holds a JSON list of these, so every property has a public setter.
        /// </summary>
        public goods_image()
        {
            name = "";
            path = "";
            filename = "";
            fileext = "";
        }

        private int _id;
        /// <summary>
        /// 图片编号
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _admin_id;
        /// <summary>
        /// 上传的管理员
        /// </summary>
        public int admin_id
        {
            get { return _admin_id; }
            set { _admin_id = value; }
        }

        private int _goods_id;
        /// <summary>
        /// 所属商品，0为未关联
        /// </summary>
        public int goods_id
        {
            get { return _goods_id; }
            set { _goods_id = value; }
        }

        private byte _iscover;
        /// <summary>
        /// 是否封面，1为封面
        /// </summary>
        public byte iscover
        {
            get { return _iscover; }
            set { _iscover = value; }
        }

        private string _name;
        /// <summary>
        /// 原文件名
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _path;
        /// <summary>
        /// 存放目录
        /// </summary>
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        private string _filename;
        /// <summary>
        /// 文件名
        /// </summary>
        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        private string _fileext;
        /// <summary>
        /// 扩展名
        /// </summary>
        public string fileext
        {
            get { return _fileext; }
            set { _fileext = value; }
        }
    }
}
