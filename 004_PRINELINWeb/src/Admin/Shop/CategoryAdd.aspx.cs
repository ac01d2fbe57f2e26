/*
 * Adds or edits a product category in shop_category together with its brand links, attributes and
 * their values, spec links and SEO text. On a first request Page_Load binds the live brands and
 * loads an existing category with its 'cate' SEO row. It then builds two option lists as HTML
 * strings: a category tree with the parent selected, and the enabled models with the model
 * selected. On a postback Save checks the name and model and upserts the category in one batch. It
 * then writes brands, attributes, specs and SEO, all keyed by the category id, which for a new
 * category is the identity the first batch returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 添加与修改商品分类
    /// </summary>
    public class CategoryAdd : BaseAdminPage
    {
        /// <summary>
        /// Holds every live category row. GetCategoryList loads it, and GetSubCategoryList filters
        /// it in memory per parent, so GetSubCategoryList needs GetCategoryList to have run first.
        /// </summary>
        private DataTable _categoryDt;
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText sort;
        protected Repeater Repeater1;
        protected HtmlInputText title;
        protected HtmlInputText keywords;
        protected HtmlTextArea description;
        protected StringBuilder Sb = new StringBuilder();
        /// <summary>
        /// 分类下拉菜单列表
        /// </summary>
        protected string CategorySelectList = "";
        /// <summary>
        /// 模型下拉菜单列表
        /// </summary>
        protected string ModelSelectList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            //父类ID
            var parentId = RequestHelper.QueryInt("pid", 0);
            //模型ID
            var modelId = RequestHelper.QueryInt("mid", 0);
            //分类ID
            int categoryId = RequestHelper.QueryInt("id", 0);
            // Save receives only the id; the parent and model it stores come from the posted
            // parentid and modelid fields, not the pid and mid query values.
            if (IsPostBack)
            {
                this.Save(categoryId);
            }
            else
            {
                //获取品牌
                Repeater1.DataSource =
                    SqlHelper.ExecuteDataSet(
                        GenSql.SqlList("[shop_brand]", 0, "[id], [name]", "", "[sort] ASC")).Tables[0];
                Repeater1.DataBind();

                // With id 0 the name and SEO inputs stay empty, and pid and mid from the query
                // string decide the preselected parent and model.
                if (categoryId != 0)
                {
                    DataRow dr =
                        SqlHelper.ExecuteDataRow(GenSql.SqlById("[shop_category]", "[model_id], [parent_id], [name], [sort]",
                                                                categoryId));
                    if (dr == null)
                    {
                        Utils.ShowInfo("错误，分类记录不存在! ", 2, "CategoryList.aspx");
                        return;
                    }
                    else
                    {
                        name.Value = dr["name"].ToString();
                        // An existing category's stored model and parent replace the mid and pid
                        // query values, so the lists below preselect them.
                        modelId = Convert.ToInt32(dr["model_id"]);
                        parentId = Convert.ToInt32(dr["parent_id"]);
                        sort.Value = dr["sort"].ToString();

                        //SEO设置信息
                        DataRow seoRow =
                            SqlHelper.ExecuteDataRow(
                                GenSql.SqlList("[shop_seo]", 1, "[title], [keywords], [description]",
                                               string.Format("AND [obj_type] = 'cate' AND [obj_id] = {0}", categoryId),
                                               ""));
                        // A category without a 'cate' SEO row leaves the three SEO inputs empty.
                        if (seoRow != null)
                        {
                            title.Value = seoRow["title"].ToString();
                            keywords.Value = seoRow["keywords"].ToString();
                            description.Value = seoRow["description"].ToString();
                        }
                    }
                }

                //获取分类下拉列表
                CategorySelectList = GetCategoryList(parentId);
                //如果模型为空且父类不为空时，模型等于父类模型
                if (modelId == 0)
                {
                    // A new child with no model given takes its parent's model; for example pid=4
                    // with mid=0 preselects the model of category 4.
                    if (parentId != 0)
                    {
                        modelId =
                            Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT [model_id] FROM [shop_category] WHERE dele = 0 AND id = " +
                                                                    parentId));
                    }
                }
                // Called after modelId has been settled, so the list marks the final choice as
                // selected.
                ModelSelectList = GetModelList(modelId);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save(int categoryId)
        {
            var name = RequestHelper.FormString("name");
            if (name == "")
            {
                Utils.ShowInfo("分类名称不能为空！", 1, "about:blank");
                return;
            }
            var parentid = RequestHelper.FormInt("parentid", 0);
            var modelid = RequestHelper.FormInt("modelid", 0);
            var sort = RequestHelper.FormInt("sort", 0);
            // A model is required, while a parent of 0 is allowed and makes a top-level category,
            // since the tree treats parent_id 0 as the root.
            if (modelid == 0)
            {
                Utils.ShowInfo("请选择模型！", 1, "about:blank");
                return;
            }
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                // One batch handles add and edit. A positive id updates that row and returns the
                // id whether or not a row changed. Otherwise it returns -1 when a live category
                // with the same name exists in the same model, or the new identity after insert.
                // So result is -1 for a duplicate, 0 for failure and above 0 for the id.
                var result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(
                        "IF EXISTS (SELECT 1 WHERE {0} > 0) " +
                        "BEGIN UPDATE [shop_category] SET [model_id] = {1}, [parent_id] = {2}, [name] = @name, [sort] = {3} " +
                        "WHERE [dele] = 0 AND [id] = {0};SELECT {0}; END " +
                        "ELSE " +
                        "BEGIN IF EXISTS (SELECT 1 FROM [shop_category] WHERE [dele] = 0 AND [name] = @name AND [model_id] = {1}) " +
                        "BEGIN SELECT -1; END " +
                        "ELSE " +
                        "BEGIN INSERT INTO [shop_category] ([model_id], [parent_id], [name], [sort]) VALUES ({1}, {2}, @name, {3}); SELECT @@IDENTITY; END END;"
                        , categoryId, modelid, parentid, sort
                        ), new SqlParameter("@name", name)));
                // -1 means a live category with this name already exists in the chosen model.
                if (result < 0)
                {
                    Utils.ShowInfo("分类“" + name + "”已经存在！", 1, "about:blank");
                    return;
                }
                if (result == 0)
                {
                    Utils.ShowInfo("操作失败，请重试...", 1, "about:blank");
                    return;
                }
                // A new category takes the returned identity, so the brand, attribute, spec and
                // SEO rows below all point at it.
                if (categoryId == 0) categoryId = result;

                #region 添加品牌
                {
                    // The first statement soft-deletes each live link whose brand was not posted.
                    // The trailing 0 closes the id list: brands 3 and 5 give NOT IN (3,5,0), and
                    // no brands give NOT IN (0), which unlinks all.
                    var sb = new StringBuilder();
                    string[] brands = RequestHelper.FormString("brand", ',');
                    sb.AppendFormat("UPDATE [dbo].[shop_category_brand] SET [dele] = 1 WHERE [dele] = 0 AND [category_id] = {0} AND [brand_id] NOT IN ({1}0);",
                                    categoryId, string.Concat(brands.Select(s => Convert.ToInt32(s) + ",")));

                    // Each non-zero brand gets a link unless a live one exists, so reposting the
                    // same brands adds no duplicates.
                    foreach (string brand in brands.Where(s => Convert.ToInt32(s) != 0))
                    {
                        sb.AppendFormat("IF EXISTS(SELECT 1 FROM [shop_category_brand] WHERE [dele] = 0 AND [category_id] = {0} AND [brand_id] = {1}) " +
                    "BEGIN SELECT 0; END " +
                    "ELSE " +
                    "BEGIN INSERT INTO [shop_category_brand] (category_id, brand_id) VALUES ({0}, {1}) END;",
                        categoryId, Convert.ToInt32(brand));
                    }
                    // The brand batch runs through SqlHelper's own connection, not conn.
                    SqlHelper.ExecuteNonQuery(sb.ToString());
                }
                #endregion

                #region 添加属性
                // Attributes arrive as parallel comma lists, one entry per attribute at the same
                // index in attrId, attrName, attrType, attrValue, attrSearch and attrSort. An
                // attrId of 0 marks a new attribute.
                if (RequestHelper.FormString("attrId") != "")
                {
                    string[] attrIds = RequestHelper.FormString("attrId").Split(',');
                    string[] attrNames = RequestHelper.FormString("attrName").Split(',');
                    string[] attrTypes = RequestHelper.FormString("attrType").Split(',');
                    string[] attrValues = RequestHelper.FormString("attrValue").Split(',');
                    string[] attrSearches = RequestHelper.FormString("attrSearch").Split(',');
                    string[] attrSorts = RequestHelper.FormString("attrSort").Split(',');
                    //添加属性
                    for (int i = 0; i < attrIds.Length; i++)
                    {
                        // Each attribute needs a name, a nonzero type and a value text. The first
                        // bad entry stops the save, and attributes before it stay written.
                        if (attrNames[i] == "" || Convert.ToInt32(attrTypes[i]) == 0 || attrValues[i] == "")
                        {
                            Utils.ShowInfo("请填正确填写属性字段内容！", 1, "about:blank");
                            return;
                        }
                        // Same upsert pattern as the category, scoped to this category. A positive
                        // id updates and returns that id. Id 0 returns -1 when the category
                        // already has a live attribute of that name, otherwise the new identity.
                        // attrSearch must parse as a byte (0 to 255) for Convert.ToByte.
                        result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(
                            "IF EXISTS (SELECT 1 WHERE  {0} > 0) " +
                            "BEGIN UPDATE [shop_category_attr] SET name = @name, type = {1}, search = {2}, sort = {3} " +
                            "WHERE [dele] = 0 AND  [category_id] = {4} AND [id] = {0};SELECT {0} END " +
                            "ELSE " +
                            "BEGIN IF EXISTS (SELECT 1 FROM [shop_category_attr] WHERE  [dele] = 0 AND  [category_id] = {4} AND  name = @name) " +
                            "BEGIN SELECT -1; END " +
                            "ELSE " +
                            "BEGIN INSERT INTO shop_category_attr ([category_id], [name], [type], [search], [sort]) " +
                            "VALUES ( {4}, @name, {1}, {2}, {3} );SELECT @@IDENTITY; END; END;", Convert.ToInt32(attrIds[i]),
                            Convert.ToInt16(attrTypes[i]), Convert.ToByte(attrSearches[i]),
                            Convert.ToInt32(attrSorts[i]), categoryId), new SqlParameter("@name", attrNames[i])));
                        if (result == -1)
                        {
                            Utils.ShowInfo("添加失败！“" + attrNames[i] + "”已经存在...", 1, "about:blank");
                            return;
                        }
                        if (result == 0)
                        {
                            Utils.ShowInfo("有错误，操作失败！", 1, "about:blank");
                            return;
                        }
                        if (Convert.ToInt32(attrIds[i]) != 0)
                        {
                            result = Convert.ToInt32(attrIds[i]);
                        }
                        //添加属性值
                        string[] values = attrValues[i].Split('|');
                        var sb = new StringBuilder();
                        var valueParams = new List<SqlParameter>();
                        // Values within one attribute are separated by |. For example, 'Red|Blue'
                        // gives @v0 = Red and @v1 = Blue, and each is inserted only if this
                        // attribute lacks it.
                        for (int k = 0; k < values.Length; k++)
                        {
                            sb.AppendFormat("IF EXISTS(SELECT 1 FROM [shop_category_attrvalue] WHERE attr_id = {0} " +
                                            "AND [value] = @v{1}) BEGIN SELECT -1 END ELSE BEGIN INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) " +
                                            "VALUES ({0}, @v{1}) END;", result, k);
                            valueParams.Add(new SqlParameter("@v" + k, values[k]));
                        }
                        // Then every stored value of this attribute that is not in the posted list
                        // is deleted outright rather than soft-deleted; for Red|Blue that is NOT
                        // [value] IN (@v0,@v1).
                        sb.AppendFormat("DELETE FROM shop_category_attrvalue WHERE attr_id = {0} AND NOT [value] IN ({1});", result, string.Join(",", valueParams.Select(p => p.ParameterName)));
                        if (sb.Length != 0)
                        {
                            // Runs on conn with the @v parameters; each attribute's values go in
                            // their own batch.
                            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sb.ToString(), valueParams.ToArray());
                        }
                    }
                }
                #endregion

                #region 添加规格
                // Specs are only added. A spec missing from the post keeps its existing link,
                // unlike brands, which are unlinked.
                if (RequestHelper.FormString("spec") != "")
                {
                    var sb = new StringBuilder();
                    string[] specs = RequestHelper.FormString("spec", ',');
                    foreach (var spec in specs)
                    {
                        sb.AppendFormat(
                            "IF EXISTS(SELECT 1 FROM [shop_category_spec] WHERE [dele] = 0 AND [category_id] = {0} AND [spec_id] = {1}) " +
                            "BEGIN SELECT -1; END " +
                            "ELSE " +
                            "BEGIN INSERT INTO [shop_category_spec] (category_id, spec_id) VALUES ({0}, {1});SELECT @@identity END;",
                            categoryId, Convert.ToInt32(spec));
                    }
                    // The spec batch runs through SqlHelper's own connection, not conn.
                    SqlHelper.ExecuteNonQuery(sb.ToString());
                }
                #endregion

                #region 添加SEO
                string seoTitle = RequestHelper.FormString("title");
                string seoKeywords = RequestHelper.FormString("keywords");
                string seoDescription = RequestHelper.FormString("description");
                // All three SEO fields are needed; the row is saved under obj_type 'cate', the
                // same key Page_Load reads.
                if (seoTitle != "" && seoKeywords != "" && seoDescription != "")
                {
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, GenSql.UpdateSeo(new seo()
                                                                                           {
                                                                                               obj_type = "cate",
                                                                                               obj_id = categoryId,
                                                                                               title = seoTitle,
                                                                                               keywords = seoKeywords,
                                                                                               description = seoDescription
                                                                                           }));
                }
                #endregion

                Utils.ShowInfo("", 2, "CategoryList.aspx");
            }
        }

        /// <summary>
        /// 取模型列表
        /// </summary>
        /// <param name="modelId"></param>
        /// <returns></returns>
        private string GetModelList(int modelId)
        {
            // Builds option tags for the enabled, live models, HTML-encoding each name and marking
            // the one whose id equals modelId as selected; modelId 0 selects none unless a model
            // has id 0.
            DataTable dt =
                SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_model]", 0, "[id], [name]", "AND [enable] = 1", "[sort] ASC")).
                    Tables[0];
            StringBuilder tmpSb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
                tmpSb.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", dt.Rows[i]["id"], HttpUtility.HtmlEncode(dt.Rows[i]["name"].ToString()),
                                   Convert.ToInt32(dt.Rows[i]["id"]) == modelId ? " selected=\"selected\"" : "");

            return tmpSb.ToString();
        }

        /// <summary>
        /// 取分类列表
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        private string GetCategoryList(int parentId)
        {
            // Loads all live categories in sort order into _categoryDt for this call and the
            // recursive calls that follow.
            _categoryDt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_category]", 0, "[id], [parent_id], [name]", "", "[sort] ASC")).Tables[0];
            StringBuilder tmpSb = new StringBuilder();
            // Roots are rows with parent_id 0. Each is written without indent and followed by its
            // subtree, which starts with two &nbsp; of indent.
            DataRow[] drs = _categoryDt.Select("[parent_id] = 0");
            foreach (DataRow dr in drs)
            {
                tmpSb.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", dr["id"], HttpUtility.HtmlEncode(dr["name"].ToString()),
                                   Convert.ToInt32(dr["id"]) == parentId ? " selected=\"selected\"" : "");
                tmpSb.Append(this.GetSubCategoryList(Convert.ToInt32(dr["id"]), "&nbsp;&nbsp;", parentId));
            }
            return tmpSb.ToString();
        }

        /// <summary>
        /// 取子分类列表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="split"></param>
        /// <param name="selectId"></param>
        /// <returns></returns>
        private string GetSubCategoryList(int categoryId, string split, int selectId)
        {
            StringBuilder tmpSb = new StringBuilder();
            // Children of categoryId come from the cached table, so the recursion makes no
            // database calls.
            DataRow[] drs = _categoryDt.Select("[parent_id] = " + categoryId);
            // index is the position of the current child, counted from 1, used to spot the last one.
            int index = 1;
            foreach (DataRow dr in drs)
            {
                string prefix = split;
                string childSplit = split;
                // Example with split = two &nbsp;: for children A then B, A is written as split
                // plus ├A and its children indent by five &nbsp; (split, &nbsp;, split). B, the
                // last child, is written as split plus └B and its children indent by four &nbsp;.
                if (drs.Length == index)
                {
                    prefix += "└";
                    childSplit += split;
                }
                else
                {
                    prefix += "├";
                    childSplit += "&nbsp;" + split;
                }
                tmpSb.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", dr["id"],
                                   prefix + HttpUtility.HtmlEncode(dr["name"].ToString()), Convert.ToInt32(dr["id"]) == selectId ? " selected=\"selected\"" : "");
                // Recursion stops at a category that has no children in _categoryDt.
                tmpSb.Append(this.GetSubCategoryList(Convert.ToInt32(dr["id"]), childSplit, selectId));
                index++;
            }
            return tmpSb.ToString();
        }
    }
}
