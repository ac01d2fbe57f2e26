/*
 * A subclass of navi that adds a sort value and an enable byte with constructor defaults.
 */
using System;
namespace PRINELIN.Model
{
	/// <summary>
	/// navi:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class model:navi
	{
		/// <summary>
		/// navi's constructor runs first. This one then sets sort to 9, replacing the default of 0,
		/// and sets enable to 0.
		/// </summary>
		public model()
		{
            this.sort = 9;
            this.enable = 0;
		}
	
        /// <summary>
        /// 排序值
        /// </summary>
        private int _sort;
        public int sort
        {
            set { _sort = value; }
            get { return _sort; }
        }
		
        private byte _enable;
        public byte enable
        {
            set { _enable = value; }
            get { return _enable; }
        }
	}
}
