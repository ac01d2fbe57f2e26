/*
 * Serializable model extending brand with a link, a description and an integer sort value, each a
 * plain property over a private field.
 */
using System;

namespace PRINELIN.Model
{
	[Serializable]
	public class brandInfo:brand
	{
		public brandInfo()
		{}
		#region Model
		private string _url;
		private string _description;
		private int _sort;
		public string url
		{
			set{ _url=value;}
			get{return _url;}
		}
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		public int sort
		{
			set{ _sort=value;}
			get{return _sort;}
		}
		#endregion Model

	}
}
