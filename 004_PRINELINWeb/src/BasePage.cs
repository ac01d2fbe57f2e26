/*
 * Base page for the storefront pages. It reads query-string ids (model, extra, cate, brand, value,
 * attr) lazily, turns several of them into model objects loaded through MsSql and cached, caches
 * SQL results under the MD5 of the SQL, and renders a bare message page. OnInit runs for every
 * derived page: it shows the site-off message when configured, then finds or creates the visitor's
 * session object and keeps it in ASP.NET session state and in a SessionID cookie. Every cache key
 * begins with Config.SitePrefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web
{
	/// <summary>
	/// 继承自Page类，完成页面通用处理的基类
	/// </summary>
	public class BasePage : System.Web.UI.Page
	{
		private string _pageTitle = "";

		/// <summary>
		/// Visitor session object assigned in OnInit; it is null until base.OnInit has run, so
		/// derived OnInit overrides must call the base first, as user_gbook does.
		/// </summary>
		protected session session;

		protected BasePage()
		{
		}

        #region 页面参数

        protected static string Action
        {
            get
            {
                return RequestHelper.QueryString("action");
            }
        }

        /// <summary>
        /// A page value of 0 becomes 1, and any other value, including a negative one, is returned
        /// as read; QueryInt runs twice.
        /// </summary>
        protected static int CurrPage
        {
            get
            {
                return RequestHelper.QueryInt("page") == 0 ? 1 : RequestHelper.QueryInt("page");
            }
        }

		protected string PageTitle
		{
			get { return _pageTitle; }
			set	{ _pageTitle = value; }
		}

		protected int RecordCount { get; set; }

		protected int PageCount { get; set; }

		protected int GoodsId { get; set; }

		protected int ItemId { get; set; }

		#endregion

		#region 公共属性

		private int _modelId;
		/// <summary>
		/// Each id property here reads its query value only while its field is 0. Setting 0
		/// therefore makes the next get read the query string again, and a query value of 0 is
		/// re-read on every get.
		/// </summary>
		protected int ModelId
		{
			get
			{
				if (_modelId == 0)
					_modelId = RequestHelper.QueryInt("model", 0);
				return _modelId;
			}
			set { _modelId = value; }
		}

		private int _extraId;
		protected int ExtraId
		{
			get
			{
				if (_extraId == 0)
					_extraId = RequestHelper.QueryInt("extra", 0);
				return _extraId;
			}
			set
			{
				_extraId = value;
			}
		}

		private int _categoryId;
		protected int CategoryId
		{
			get
			{
				if (_categoryId == 0)
					_categoryId = RequestHelper.QueryInt("cate", 0);
				return _categoryId;
			}
			set
			{
				_categoryId = value;
			}
		}

		private int _brandId;
		protected int BrandId
		{
			get
			{
				if (_brandId == 0)
					_brandId = RequestHelper.QueryInt("brand", 0);
				return _brandId;
			}
			set
			{
				_brandId = value;
			}
		}

		private int _specValueId;
		protected int SpecValueId
		{
			get
			{
				if (_specValueId == 0)
					_specValueId = RequestHelper.QueryInt("value", 0);
				return _specValueId;
			}
			set
			{
				_specValueId = value;
			}
		}

		private int _attrId;
		protected int AttrId
		{
			get
			{
				if (_attrId == 0)
					_attrId = RequestHelper.QueryInt("attr", 0);
				return _attrId;
			}
			set
			{
				_attrId = value;
			}
		}

		private int _attrValueId;
		/// <summary>
		/// Reads the same value query key as SpecValueId.
		/// </summary>
		protected int AttrValueId
		{
			get
			{
				if (_attrValueId == 0)
					_attrValueId = RequestHelper.QueryInt("value");
				return _attrValueId;
			}
			set
			{
				_attrValueId = value;
			}
		}

		#endregion

        /// <summary>
        /// 导航缓存读取与调用
        /// </summary>
        protected List<navi> Navis
        {
            // On a cache miss, loads from MsSql.Navis and caches the list. A null load writes the
            // message page through ShowMessage, whose Response.End stops the request.
            get
            {
                if (Utils.CacheGet(Config.SitePrefix + "Navi") == null)
                {
                    var list = MsSql.Navis();

                    if (list == null)
                    {
                        ShowMessage(MessageType.info, "模型数据加载失败，请刷新页面重试...", new Hashtable());
                        return null;
                    }
                    else
                    {
                        Utils.CacheSet(Config.SitePrefix + "Navi", list);
                        return list;
                    }
                }
                else return (List<navi>)Utils.CacheGet(Config.SitePrefix + "Navi");
            }
        }

        /// <summary>
        /// 促销缓存读取与调用
        /// </summary>
        protected List<promote> Promotes
        {
            // Same caching as Navis, but a null load returns null without a message and caches
            // nothing, so the next access queries again.
            get
            {
                if (Utils.CacheGet(Config.SitePrefix + "Promote") == null)
                {
                    var list = MsSql.Promotes();

                    if (list == null)
                    {
                        return null;
                    }
                    else
                    {
                        Utils.CacheSet(Config.SitePrefix + "Promote", list);
                        return list;
                    }
                }
                else return (List<promote>)Utils.CacheGet(Config.SitePrefix + "Promote");
            }
        }

        /// <summary>
        /// Cache-aside by id: an id of 0 gives null without a lookup. A miss loads through
        /// MsSql.CategoryAttr and caches only a non-null result, so an unknown id reaches the
        /// database on every access. AttrValue, SpecValue, Category, Model and Brand follow the
        /// same pattern with their own key prefixes.
        /// </summary>
        protected attr Attr
        {
            get
            {
                if (AttrId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.category_attr_" + AttrId);
                if (info == null)
                {
                    info = MsSql.CategoryAttr(AttrId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.category_attr_" + AttrId, info);
                }
                return (attr)info;
            }
        }

        protected attrvalue AttrValue
        {
            get
            {
                if (AttrValueId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.category_attrvalue_" + AttrValueId);
                if (info == null)
                {
                    info = MsSql.AttrValue(AttrValueId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.category_attrvalue_" + AttrValueId, info);
                }
                return (attrvalue)info;
            }
        }

        protected specvalue SpecValue
        {
            get
            {
                if (SpecValueId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.specvalue_" + SpecValueId);
                if (info == null)
                {
                    info = MsSql.SpecValue(SpecValueId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.specvalue_" + SpecValueId, info);
                }
                return (specvalue)info;
            }
        }

        /// <summary>
        /// 分类信息与缓存
        /// </summary>
        protected category Category
        {
            get
            {
                if (CategoryId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.category_" + CategoryId);
                if (info == null)
                {
                    info = MsSql.Category(CategoryId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.category_" + CategoryId, info);
                }
                return (category)info;
            }
        }

        /// <summary>
        /// 模型信息与缓存
        /// </summary>
        protected model Model
        {
            get
            {
                if (ModelId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.model_" + ModelId);
                if (info == null)
                {
                    info = MsSql.Model(ModelId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.model_" + ModelId, info);
                }
                return (model)info;
            }
        }

        /// <summary>
        /// 品牌信息与缓存
        /// </summary>
        protected brand Brand
        {
            get
            {
                if (BrandId == 0) return null;

                var info = Utils.CacheGet(Config.SitePrefix + "Model.brand_" + BrandId);
                if (info == null)
                {
                    info = MsSql.Brand(BrandId);
                    if (info == null) return null;

                    Utils.CacheSet(Config.SitePrefix + "Model.brand_" + BrandId, info);
                }
                return (brand)info;
            }
        }

        protected StringBuilder templateBuilder = new StringBuilder();

        protected static class Settings
        {
            public static string RegisterGift = "registergift";
            public static string LoginGift = "logingift";
        }

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>缓存中的或者数据库中执之后的DataTable</returns>
        protected DataTable GetCache(string sql)
        {
            // The MD5 of the SQL text is the key, so identical statements share one entry, stored
            // with an expiry Config.CacheTime minutes ahead. Example: two SelectTop5ByTag calls
            // with the same arguments return the same NEWID() selection until that entry expires.
            string cacheName = Utils.Md5(sql);

            object info = Utils.CacheGet(Config.SitePrefix + cacheName);
            if (info == null)
            {
                info = SqlHelper.ExecuteDataSet(sql).Tables[0];
                if (info != null)
                {
                    Utils.CacheSet(Config.SitePrefix + cacheName, info, DateTime.Now.AddMinutes(Config.CacheTime), TimeSpan.Zero);
                }
                else
                {
                    return null;
                }
            }
            return (DataTable)info;
        }

        /// <summary>
        /// Adds an AND clause for each nonzero id plus one flag chosen by type (1 ishot, 2 isrecom,
        /// 3 isprice, any other value isnew), asks GenSql.SqlList for num rows ordered by NEWID(),
        /// and fetches them through GetCache. Example: model 2 with type 0 gives "AND [model_id] =
        /// 2 AND [isnew] = 1 ".
        /// </summary>
        protected DataTable SelectTop5ByTag(int model = 0, int category = 0, int brand = 0, int type = 0, int num = 5)
        {
            var condition = new StringBuilder();

            if (model != 0)
                condition.AppendFormat("AND [model_id] = {0} ", model);
            if (category != 0)
                condition.AppendFormat("AND [category_id] = {0} ", category);
            if (brand != 0)
                condition.AppendFormat("AND [brand_id] = {0} ", brand);

            // 共用属性
            switch (type)
            {
                case 1:
                    condition.Append("AND [ishot] = 1 ");
                    break;
                case 2:
                    condition.Append("AND [isrecom] = 1 ");
                    break;
                case 3:
                    condition.Append("AND [isprice] = 1 ");
                    break;
                default:
                    condition.Append("AND [isnew] = 1 ");
                    break;
            }

            // Sql语句
            string sql = GenSql.SqlList("[shop_goods]", num,
                "[id], [name], [alias], [cover], [price]",
                condition.ToString(), "NEWID()");
            return GetCache(sql);
        }

        /// <summary>
        /// 显示消息提示对话框
        /// </summary>
        /// <param name="msg">提示信息</param>
        protected void ShowMessage(byte mode, string msg, Hashtable ht)
        {
            // Mode 1 replaces msg with the SiteOffReason setting; other modes only choose the
            // title. Each ht entry becomes a "&gt;" link with the key as its text and the value as
            // its href. The response is cleared, the XHTML Mobile page is written, and
            // Response.End stops further processing.
            string title;
            switch(mode)
            {
                case 1:
                    title = "网站关闭";
                    msg = Utils.GetConfigString("SiteOffReason");
                    break;
                case 2:
                    title = "禁止访问";
                    break;
                default:
                    title = "提示";
                    break;
            }

            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Write(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<!DOCTYPE html PUBLIC \"-//WAPFORUM//DTD XHTML Mobile 1.0//EN\" \"http://www.wapforum.org/DTD/xhtml-mobile10.dtd\">" +
                "<html xmlns=\"http://www.w3.org/1999/xhtml\">" +
                "<head>" +
                "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />" +
                "<title>" + title + "</title>" +
                "<style type=\"text/css\">" +
                "body,h2,div,p,a{font-size:12px;margin:0px;padding:0px;}" +
                "h2{background-color:#fef4d9;border-bottom:1px solid #edd8a3;padding:4px 0px 4px 0px;line-height:1.5em;}" +
                "p{padding:4px;line-height:1.5em;}" +
                "</style>" +
                "</head>" +
                "<body>" +
                "<h2>" + title + "</h2>" +
                "<p>" + msg + "</p>" +
                "<p>可选择操作：" + ht.Cast<DictionaryEntry>().Aggregate("", (current, d) => current + ("&gt;<a href=\"" + d.Value + "\">" + d.Key + "</a> ")) + "</p>" +
                "<p style=\"color: #aaa; \">当前时间：" + DateTime.Now + "</p>" +
                "</body>" +
                "</html>");
            HttpContext.Current.Response.End();
        }

        #region 页面OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // When SiteOff is 1, the message page ends the request here and no session object is
            // set up.
            if (Utils.GetConfigInt("SiteOff") == 1)
            {
                ShowMessage(1, "", new Hashtable { { "收藏本站", "/fav.aspx"} });
            }

            // First request in this ASP.NET session: a SessionID cookie sent by the browser is
            // reused, otherwise the ASP.NET session id is taken, and the cookie is appended to the
            // response. MsSql.Session looks up a stored session for that id. When none is found, a
            // new session object with only sessionid set is used.
            if (Session[Config.SitePrefix + "SessionID"] == null)
            {
                HttpCookie cookieSessionID = Request.Cookies[Config.SitePrefix + "SessionID"] ??
                                             new HttpCookie(Config.SitePrefix + "SessionID");
                if (String.IsNullOrEmpty(cookieSessionID.Value))
                    cookieSessionID.Value = Session.SessionID;

                Response.AppendCookie(cookieSessionID);

                session = MsSql.Session(cookieSessionID.Value) ?? new session {sessionid = cookieSessionID.Value};

                Session[Config.SitePrefix + "SessionID"] = session;
            }
            else
            {
                // Later requests in the same ASP.NET session take the stored object instead of
                // calling MsSql.Session.
                session = (session) Session[Config.SitePrefix + "SessionID"];
            }
        }
        #endregion

        /// <summary>
        /// Maps order state codes to display text; any code not listed, including 0, gets the
        /// default label. BaseAdminPage holds an identical copy, so a change must be made in both.
        /// </summary>
        protected string OrderState(int state)
        {
            switch (state)
            {
                case 5:
                    return "完成";
                case 4:
                    return "已收货";
                case 3:
                    return "已发货";
                case 2:
                    return "已收款";
                case 1:
                    return "已付款";
                case -1:
                    return "用户取消";
                case -2:
                    return "管理员取消";
                case -3:
                    return "拒绝签收";
                case -9:
                    return "退货中";
                case -99:
                    return "完成退货";
                default:
                    return "未处理";
            }
        }
	}
}
