using System;
namespace PRINELIN.Model
{
	/// <summary>
	/// 实体类admin_log 。(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class admin_log
	{
		public admin_log()
		{}
		#region Model
		/// <summary>
		/// Stays 0 until a value is assigned.
		/// </summary>
		private long _id;
		private int _admin_id;
		private string _type;
		private string _record;
		private string _page;
		private string _ip;
		/// <summary>
		/// Stays DateTime.MinValue unless it is set before the entry is saved.
		/// </summary>
		private DateTime _datetime;
		/// <summary>
		/// 流水号
		/// </summary>
		public long id
		{
			set{ _id=value;}
			get{return _id;}
		}
		/// <summary>
		/// 管理员编号
		/// </summary>
		public int admin_id
		{
			set{ _admin_id=value;}
			get{return _admin_id;}
		}
		/// <summary>
		/// 类型
		/// </summary>
		public string type
		{
			set{ _type=value;}
			get{return _type;}
		}
		/// <summary>
		/// 行为
		/// </summary>
		public string record
		{
			set{ _record=value;}
			get{return _record;}
		}
		/// <summary>
		/// 页面
		/// </summary>
		public string page
		{
			set{ _page=value;}
			get{return _page;}
		}
		/// <summary>
		/// IP地址
		/// </summary>
		public string ip
		{
			set{ _ip=value;}
			get{return _ip;}
		}
		/// <summary>
		/// 记录时间
		/// </summary>
		public DateTime datetime
		{
			set{ _datetime=value;}
			get{return _datetime;}
		}
		#endregion Model

	}
}
