/*
 * Serializable visitor session model pairing a session id, an optional logged-in user and a
 * shopping cart, stamped with the time it was created.
 */
using System;

namespace PRINELIN.Model
{
	[Serializable]
	public class session
	{
		public session()
		{
			sessionid = "";
			this.user = null;
			// Each new session gets its own cart, so cart is non-null until a caller assigns it.
			cart = new shopcart();
			datetime = DateTime.Now;
		}

		#region Model
		private string _sessionid;
		private user _user;
		private shopcart _cart;
		private DateTime _datetime;


		/// <summary>
		/// 会话号
		/// </summary>
		public string sessionid
		{
			set{ _sessionid=value;}
			get{return _sessionid;}
		}
		/// <summary>
		/// 用户
		/// </summary>
		public user user
		{
			set{ _user=value;}
			get{return _user;}
		}
		/// <summary>
		/// 购物车
		/// </summary>
		public shopcart cart
		{
			set{ _cart=value;}
			get{return _cart;}
		}
		/// <summary>
		/// 会话开始时间
		/// </summary>
		public DateTime datetime
		{
			set{ _datetime=value;}
			get{return _datetime;}
		}
		#endregion Model

	}
}
