/*
 * Edits or creates a topic and the goods bound to it. The first request fills the model dropdown
 * with enabled models, and for a nonzero id it also binds the topic's items to the repeater and
 * loads the topic fields. A postback goes to Save, which validates the form and writes the topic
 * in one SQL batch to get its id. Save then writes the posted item rows under that id in a second
 * batch. Items are matched to existing rows by topic and goods id; the posted item ids only set
 * how many items there are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using System.Data.SqlClient;
using PRINELIN.Data;
using System.Data;
using System.Text;

namespace PRINELIN.Web.Admin.Shop
{
    public class TopicAdd : BaseAdminPage
    {
        protected HtmlForm form1;
        protected DropDownList model_id;
        protected HtmlInputText tag;
        protected HtmlInputText name;
        protected HtmlInputText cover;
        protected HtmlInputText intro;
        protected HtmlInputText sort;
        protected HtmlInputCheckBox recom;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);

            int id = RequestHelper.QueryInt("id");

            #region 修改处理
            if (IsPostBack)
            {
                Save(id);
            }
            #endregion
            #region 初始化
            else
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    #region 所属模型
                    // Only enabled models, in sort order, are listed. This call and the item query
                    // use the overload without the open connection, which is used only by the
                    // topic row read below.
                    model_id.DataSource = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_model]", 0, "[id], [name]", "AND [enable] = 1", "[sort] ASC"));
                    model_id.DataTextField = "name";
                    model_id.DataValueField = "id";
                    model_id.DataBind();
                    // The placeholder's value 0 is the value Save rejects as no model chosen.
                    model_id.Items.Insert(0, new System.Web.UI.WebControls.ListItem("请选择...", "0"));
                    #endregion

                    // With an id of 0 the method stops after the dropdown is filled, which gives
                    // an empty add form.
                    if (id == 0)
                        return;

                    #region 专题产品

                    // Items are bound before the topic row is checked, so any items stored under
                    // this topic id are shown even if no topic row is found.
                    Repeater1.DataSource = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_topic_item]", 0, "[id], [goods_id], [title], [cover], [intro], [sort]", "AND [topic_id] = " + id, "[sort] ASC")).Tables[0];
                    Repeater1.DataBind();

                    #endregion

                    #region 专题内容
                    DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text, GenSql.SqlById("[shop_topic]", "[model_id], [tag], [name], [cover], [intro], [isrecom], [sort]", id));
                    // dr is null when no topic row matches the id.
                    if (dr == null)
                    {
                        Utils.ShowInfo("模型不存在...", 3, "");
                        return;
                    }

                    // The dropdown is already bound at this point, so the stored model id can be
                    // matched among its items.
                    model_id.SelectedValue = dr["model_id"].ToString();
                    tag.Value = dr["tag"].ToString();
                    name.Value = dr["name"].ToString();
                    cover.Value = dr["cover"].ToString();
                    intro.Value = dr["intro"].ToString();
                    recom.Checked = Convert.ToByte(dr["isrecom"]) == 1;
                    sort.Value = dr["sort"].ToString();
                    #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        private void Save(int topicId)
        {
            #region 表单获取
            // 0 is both the default and the placeholder value, so an absent or unchosen model
            // stops here.
            int modelId = RequestHelper.FormInt("model_id", 0);
            if (modelId == 0)
            {
                Utils.ShowInfo("请选择专题所属频道！", 1, "about:blank");
                return;
            }
            string tag = RequestHelper.FormString("tag");
            string name = RequestHelper.FormString("name");
            string cover = RequestHelper.FormString("cover");
            string intro = RequestHelper.FormString("intro");
            // A missing sort falls back to 9.
            int sort = RequestHelper.FormInt("sort", 9);
            byte recom = RequestHelper.FormByte("recom");
            #endregion
            #region 提交
            // Tag, name, cover and intro are all required, and a blank one stops the save before
            // the database is touched.
            if (string.IsNullOrEmpty(tag) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(cover) || string.IsNullOrEmpty(intro))
            {
                Utils.ShowInfo("专题信息请填写完整！", 1, "about:blank");
                return;
            }

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A positive topicId updates the live topic and selects topicId. Otherwise -1 is
                // selected when a live topic in the same model has the submitted name,
                // or else the new topic is inserted and its identity selected.
                int result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(@"IF EXISTS (SELECT 1 WHERE {0} > 0) BEGIN UPDATE [shop_topic] SET [model_id] = {1}, [tag] = @tag, [name] = @name, [cover] = @cover, [intro] = @intro, [isrecom] = {2}, [sort] = {3} WHERE [dele] = 0 AND [id] = {0}; SELECT {0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM shop_topic WHERE dele = 0 AND [model_id] = {1} AND name = @name) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [shop_topic] ([model_id], [tag], [name], [cover], [intro], [isrecom], [sort]) VALUES ({1}, @tag, @name, @cover, @intro, {2}, {3}); SELECT @@IDENTITY; END; END;", topicId, modelId, recom, sort),
                    new SqlParameter("@tag", tag),
                    new SqlParameter("@name", name),
                    new SqlParameter("@cover", cover),
                    new SqlParameter("@intro", intro)));
                // Only the insert branch can yield -1; after an update, result equals topicId.
                if (result == -1)
                {
                    Utils.ShowInfo("专题已经存在！", 1, "about:blank");
                    return;
                }
                // For a new topic, the returned identity becomes the topic id that every item
                // statement uses.
                if (topicId == 0)
                    topicId = result;

                #region 商品绑定
                // The whole item step is skipped when no item ids are posted.
                if (RequestHelper.FormString("itemid") != "")
                {
                    // The six lists are parallel and read by index i, so each list needs at least
                    // as many entries as itemIds.
                    string[] itemIds = RequestHelper.FormString("itemid", ',');
                    string[] itemGids = RequestHelper.FormString("itemGid", ',');
                    string[] itemTitles = RequestHelper.FormString("itemTitle", ',');
                    string[] itemCovers = RequestHelper.FormString("itemCover", ',');
                    string[] itemIntros = RequestHelper.FormString("itemIntro", ',');
                    string[] itemSorts = RequestHelper.FormString("itemSort", ',');

                    // Each item needs a non-zero goods id, a title and a cover; an empty sort is 0.
                    // Any failure stops before items are written, but the topic row itself has
                    // already been saved.
                    if (itemIds.Where((t, i) => Utils.ToInt32(itemGids[i]) == 0 || itemTitles[i] == "" || itemCovers[i] == "").Any())
                    {
                        Utils.ShowInfo("专题产品绑定错误！", 1, "about:blank");
                        return;
                    }

                    StringBuilder sb = new StringBuilder();
                    List<SqlParameter> itemParams = new List<SqlParameter>();
                    for (int i = 0; i < itemIds.Length; i++)
                    {
                        // Goods id and sort are written into the text as integers, with an empty
                        // sort becoming 0. Title, cover and intro use numbered parameters so that
                        // every item fits into one batch. An item already bound live to the same
                        // topic and goods is updated; otherwise a new row is inserted. For
                        // example, goods 42 already on topic 7 gets its title and sort updated
                        // instead of gaining a second row.
                        sb.AppendFormat("IF EXISTS (SELECT 1 FROM [shop_topic_item] WHERE [dele] = 0 AND [topic_id] = {0} AND [goods_id] = {1}) BEGIN UPDATE [shop_topic_item] SET  [title] = @title{2}, [cover] = @cover{2}, [intro] = @intro{2}, [sort] = {3} WHERE [dele] = 0 AND [topic_id] = {0} AND [goods_id] = {1}; SELECT 1; END ELSE BEGIN INSERT INTO [shop_topic_item] ([topic_id], [goods_id], [title], [cover], [intro], [sort]) VALUES ({0}, {1}, @title{2}, @cover{2}, @intro{2}, {3}); SELECT 1; END;", topicId, Convert.ToInt32(itemGids[i]), i, Utils.ToInt32(itemSorts[i]));
                        itemParams.Add(new SqlParameter("@title" + i, itemTitles[i]));
                        itemParams.Add(new SqlParameter("@cover" + i, itemCovers[i]));
                        itemParams.Add(new SqlParameter("@intro" + i, itemIntros[i]));
                    }
                    // sb is empty only when itemIds is empty.
                    if (sb.Length != 0)
                        SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sb.ToString(), itemParams.ToArray());
                }
                #endregion

                // Reached after the topic and any items have been written, and points back to the
                // topic list.
                Utils.ShowInfo("", 2, "TopicList.aspx");
            }
            #endregion
        }
    }
}
