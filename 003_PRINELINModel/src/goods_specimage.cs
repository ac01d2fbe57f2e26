/*
 * A serializable entity that links a goods id, a spec value id and an image id through plain
 * get/set properties, with no validation.
 */
using System;

namespace PRINELIN.Model 
{
	/// <summary>
	/// goods_specimage:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class goods_specimage
	{
		#region Model

        /// <summary>
        /// All three ids default to 0, and nothing checks that they are positive or refer to
        /// existing records.
        /// </summary>
        private int _goods_id;
        /// <summary>
        /// 商品ID
        /// </summary>
        public int goods_id
        {
            get { return _goods_id; }
            set { _goods_id = value; }
        }

        private int _value_id;
        /// <summary>
        /// 规格值ID
        /// </summary>
        public int value_id
        {
            get { return _value_id; }
            set { _value_id = value; }
        }

        private int _image_id;
        /// <summary>
        /// 图片ID
        /// </summary>
        public int image_id
        {
            get { return _image_id; }
            set { _image_id = value; }
        }

		#endregion Model	
	}
}
