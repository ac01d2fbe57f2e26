/*
 * Holds three strings (title, image, intro) as a serializable entity; none of the fields has an
 * initializer, so each one starts null.
 */
using System;

namespace PRINELIN.Model
{
	/// <summary>
	/// extra:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class extra
	{
		private string _title;
		private string _image;
		private string _intro;
		public string title
		{
			get{ return _title; }
			set{ _title = value; }
		}
		public string image
		{
			get{ return _image; }
			set{ _image = value; }
		}
		public string intro
		{
			get{ return _intro; }
			set{ _intro = value; }
		}
	}
}
