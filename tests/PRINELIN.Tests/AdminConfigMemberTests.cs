/*
 * Drives the shop's admin Config, Member and FileManager pages over HTTP with the administrator
 * client from the shared ShopSite fixture, then checks results in the returned HTML, in SQL rows
 * read through the fixture, and in files on disk under the site root. Each test builds names from
 * a GUID fragment, so rows and folders left by earlier runs or by other tests on the same fixture
 * do not collide. Ordinary forms go through ShopSite.Submit. File and folder actions go through
 * the local Upload helper, which sends a multipart post. A successful save is recognised by the
 * parent-frame redirect script the page emits. A refusal is recognised by the message text the
 * page prints.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// Admin back office part 1: Config, Member, FileManager, Report and Tool pages.
    /// </summary>
    [Collection("shop")]
    public class AdminConfigMemberTests
    {
        // A 240x240 PNG, larger than the biggest thumbnail in ThumbSize (200,200).
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAPAAAADwCAIAAACxN37FAAAB1klEQVR42u3SQQ0AAAjEsBOLJsTywgc0qYJlqR44IxJgaDA0GBoMjaHB0GBoMDQYGkODocHQYGgwNIYGQ4OhwdBgaAwNhgZDg6HB0BgaDA2GBkODoTE0GBoMDYYGQ2NoMDQYGgyNocHQYGgwNBgaQ4OhwdBgaDA0hgZDg6HB0GBoDA2GBkODocHQGBoMDYYGQ4OhMTQYGgwNhgZDY2gwNBgaDA2GxtBgaDA0GBpDg6HB0GBoMDSGBkODocHQYGgMDYYGQ4OhwdAYGgwNhgZDg6ExNBgaDA2GBkNjaDA0GBoMDYbG0GBoMDQYGkOrgKHB0GBoMDSGBkODocHQYGgMDYYGQ4OhwdAYGgwNhgZDg6ExNBgaDA2GBkNjaDA0GBoMDYbG0GBoMDQYGgyNocHQYGgwNIYGQ4OhwdBgaAwNhgZDg6HB0BgaDA2GBkODoTE0GBoMDYYGQ2NoMDQYGgwNhsbQYGgwNBgaDI2hwdBgaDA0hlYBQ4OhwdBgaAwNhgZDg6HB0BgaDA2GBkODoTE0GBoMDYYGQ2NoMDQYGgwNhsbQYGgwNBgaDI2hwdBgaDA0GBpDg6HB0GBoDA2GBkODocHQGBoMDYYGQ4OhMTQYGgwNhgZD88UCkbWNul5NaHMAAAAASUVORK5CYII=");

        /// <summary>
        /// Shared fixture injected by xUnit for the "shop" collection; it gives the site root, SQL
        /// helpers and extra browser clients.
        /// </summary>
        private readonly ShopSite _site;
        /// <summary>
        /// Client from site.Admin(), reused for every back-office request in this class.
        /// </summary>
        private readonly HttpClient _admin;

        public AdminConfigMemberTests(ShopSite site)
        {
            _site = site;
            _admin = site.Admin();
        }

        /// <summary>
        /// Takes the first 8 of the 32 hex digits of a hyphen-free GUID, giving suffixes such as
        /// "3f9a1c07" that keep names unique across runs.
        /// </summary>
        private static string Unique()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Posts a multipart form, reading the response body synchronously whatever the status
        /// code. The __VIEWSTATE value comes from ShopSite.ViewState and is added only when it is
        /// not null. When fileName is null no file part is sent, so the same helper creates and
        /// deletes folders. pairs alternate name and value, e.g. ("action","create","name",folder).
        /// </summary>
        private static string Upload(HttpClient browser, string url, string field, string fileName, byte[] data, params string[] pairs)
        {
            var form = new MultipartFormDataContent();
            string state = ShopSite.ViewState(browser, url);
            if (state != null) form.Add(new StringContent(state), "__VIEWSTATE");
            // An odd number of pairs would read past the end of the array at pairs[i + 1].
            for (int i = 0; i < pairs.Length; i += 2) form.Add(new StringContent(pairs[i + 1]), pairs[i]);
            if (fileName != null) form.Add(new ByteArrayContent(data), field, fileName);
            return browser.PostAsync(url, form).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void AuthEdit_creates_and_edits_a_permission_that_Auth_lists()
        {
            string u = Unique();
            // Posting without an id creates a record; success shows as the script sending the
            // parent frame to the list.
            Assert.Contains("parent.location.href=\"Auth.aspx\"", ShopSite.Submit(_admin, "/Admin/Config/AuthEdit.aspx", "name", "权限" + u, "folder", "F" + u));
            // Looks up the new id by its unique name, among rows not soft-deleted (dele = 0).
            int id = _site.Id("SELECT [id] FROM [shop_auth] WHERE [dele] = 0 AND [name] = @p0", "权限" + u);

            // Reopening with ?id must prefill the form with the stored folder.
            Assert.Contains("value=\"F" + u + "\"", _admin.GetStringAsync("/Admin/Config/AuthEdit.aspx?id=" + id).Result);
            ShopSite.Submit(_admin, "/Admin/Config/AuthEdit.aspx?id=" + id, "name", "改" + u, "folder", "G" + u);
            Assert.Equal("G" + u, _site.Scalar("SELECT [folder] FROM [shop_auth] WHERE [id] = " + id));

            string list = _admin.GetStringAsync("/Admin/Config/Auth.aspx").Result;
            Assert.Contains("改" + u, list);
            Assert.Contains("AuthEdit.aspx?id=" + id, list);
            // The list page must render its pager markup as well as the row.
            Assert.Contains("class=\"pager\"", list);
        }

        [Fact]
        public void Config_edit_pages_refuse_duplicates_empty_fields_and_a_wrong_confirmation()
        {
            // Relies on a permission named 会员管理 with folder Member already existing, so the
            // duplicate check fires.
            Assert.Contains("该权限信息已存在", ShopSite.Submit(_admin, "/Admin/Config/AuthEdit.aspx", "name", "会员管理", "folder", "Member"));
            Assert.Contains("权限信息请填写完整", ShopSite.Submit(_admin, "/Admin/Config/AuthEdit.aspx", "name", "", "folder", "Empty"));
            // The empty-name refusal must not leave a partial row behind.
            Assert.Equal(0, Convert.ToInt32(_site.Scalar("SELECT COUNT(1) FROM [shop_auth] WHERE [folder] = N'Empty'")));

            string carrier = "快递" + Unique();
            ShopSite.Submit(_admin, "/Admin/Config/ExpressEdit.aspx", "name", carrier, "website", "http://a", "sort", "1");
            // Same name with a different website and sort is still refused, so the duplicate check
            // is by name alone.
            Assert.Contains("该物流公司信息已存在", ShopSite.Submit(_admin, "/Admin/Config/ExpressEdit.aspx", "name", carrier, "website", "http://b", "sort", "2"));
            Assert.Equal(1, _site.Id("SELECT COUNT(1) FROM [shop_express] WHERE [name] = @p0", carrier));

            string user = "op" + Unique();
            // Confirm differs from the password by one character; the page must refuse before
            // writing anything.
            Assert.Contains("两次密码输入不一致", ShopSite.Submit(_admin, "/Admin/Config/OperatorEdit.aspx", "username", user, "userpass", "pass123", "confirm", "pass124", "super", "0", "auth", "3", "nick", "x"));
            Assert.Equal(0, _site.Id("SELECT COUNT(1) FROM [shop_admin] WHERE [username] = @p0", user));
        }

        [Fact]
        public void OperatorEdit_creates_and_edits_an_operator_who_reaches_only_the_granted_pages()
        {
            string user = "op" + Unique();
            // The auth field is sent twice, with "0" and "3", as a checkbox group posts it.
            string answer = ShopSite.Submit(_admin, "/Admin/Config/OperatorEdit.aspx", "username", user, "userpass", "pass123", "confirm", "pass123",
                "super", "0", "auth", "0", "auth", "3", "nick", "操作员", "operno", "007", "depart", "客服", "remarks", "");
            Assert.Contains("parent.location.href=\"Operator.aspx\"", answer);
            int id = _site.Id("SELECT [id] FROM [shop_admin] WHERE [dele] = 0 AND [username] = @p0", user);
            string list = _admin.GetStringAsync("/Admin/Config/Operator.aspx").Result;
            Assert.Contains(user, list);
            Assert.Contains("OperatorEdit.aspx?id=" + id, list);

            // Signs in as the new operator. With permission 3 it reaches the Member pages and gets
            // 403 on Config.
            var op = _site.Admin(user, "pass123");
            Assert.Equal(HttpStatusCode.OK, op.GetAsync("/Admin/Member/Main.aspx").Result.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, op.GetAsync("/Admin/Config/Auth.aspx").Result.StatusCode);

            // Edited without a password: the old one stays, permission 3 is revoked and 7 granted.
            ShopSite.Submit(_admin, "/Admin/Config/OperatorEdit.aspx?id=" + id, "username", user, "userpass", "", "confirm", "",
                "super", "0", "auth", "0", "auth", "7", "nick", "操作员", "operno", "007", "depart", "客服", "remarks", "");
            // Revocation is soft: the admin–auth row for permission 3 stays with dele set to 1
            // rather than being removed.
            Assert.Equal(1, Convert.ToInt32(_site.Scalar("SELECT [dele] FROM [shop_admin_auth] WHERE [admin_id] = " + id + " AND [auth_id] = 3")));
            // A fresh client signs in with the original password, so the 200 below also depends on
            // the blank password having left it unchanged.
            op = _site.Admin(user, "pass123");
            Assert.Equal(HttpStatusCode.OK, op.GetAsync("/Admin/Config/Auth.aspx").Result.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, op.GetAsync("/Admin/Member/Main.aspx").Result.StatusCode);
        }

        [Fact]
        public void ExpressEdit_creates_and_edits_a_carrier_that_Express_lists()
        {
            string name = "快递" + Unique();
            Assert.Contains("parent.location.href=\"Express.aspx\"", ShopSite.Submit(_admin, "/Admin/Config/ExpressEdit.aspx", "name", name, "website", "http://e", "sort", "3"));
            int id = _site.Id("SELECT [id] FROM [shop_express] WHERE [dele] = 0 AND [name] = @p0", name);
            ShopSite.Submit(_admin, "/Admin/Config/ExpressEdit.aspx?id=" + id, "name", name + "改", "website", "http://f", "sort", "4");
            // The edit updates the same row found by id rather than inserting a renamed copy.
            Assert.Equal("http://f", _site.Scalar("SELECT [website] FROM [shop_express] WHERE [id] = " + id));

            string list = _admin.GetStringAsync("/Admin/Config/Express.aspx").Result;
            Assert.Contains(name + "改", list);
            Assert.Contains("ExpressEdit.aspx?id=" + id, list);
        }

        [Fact]
        public void Delivery_lists_methods_with_their_carrier_and_Main_lists_payments()
        {
            string u = Unique();
            // Rows are seeded straight into SQL so that only the list rendering is under test.
            int express = _site.Insert("INSERT INTO [shop_express] ([name], [website], [sort]) VALUES (@p0, '', 0)", "承运" + u);
            _site.Scalar("INSERT INTO [shop_delivery] ([name], [sort], [express_id]) VALUES (@n, -1, @e)", new SqlParameter("@n", "配送" + u), new SqlParameter("@e", express));
            _site.Scalar("INSERT INTO [shop_payment] ([name], [isdef], [sort]) VALUES (@n, 1, -1)", new SqlParameter("@n", "支付" + u));

            // The regex requires the carrier's name in the cell right after the delivery name, so
            // the list must join delivery to its express row.
            Assert.Matches("配送" + u + @"</td>\s*<td>承运" + u + "</td>", _admin.GetStringAsync("/Admin/Config/Delivery.aspx").Result);
            // isdef = 1 must render as 是 in the column after the payment name.
            Assert.Matches("支付" + u + @"</td>\s*<td>是</td>", _admin.GetStringAsync("/Admin/Config/Main.aspx").Result);
        }

        [Fact]
        public void GroupAdd_creates_and_edits_a_group_that_Group_lists()
        {
            string name = "组" + Unique();
            Assert.Contains("parent.location.href=\"Group.aspx\"", ShopSite.Submit(_admin, "/Admin/Member/GroupAdd.aspx", "name", name, "discount", "8", "score", "100"));
            int id = _site.Id("SELECT [id] FROM [shop_user_group] WHERE [dele] = 0 AND [name] = @p0", name);
            // A discount posted as 8 is stored as 80, i.e. the 1–10 form value times ten.
            Assert.Equal(80, Convert.ToInt32(_site.Scalar("SELECT [discount] FROM [shop_user_group] WHERE [id] = " + id)));

            ShopSite.Submit(_admin, "/Admin/Member/GroupAdd.aspx?id=" + id, "name", name, "discount", "9", "score", "200", "isdef", "0");
            // After the edit the list shows 9, not 90, and score 200 in the next cell.
            Assert.Matches(name + @"</a></td>\s*<td>9</td>\s*<td>200</td>", _admin.GetStringAsync("/Admin/Member/Group.aspx").Result);
        }

        [Fact]
        public void GroupAdd_refuses_a_discount_outside_1_to_10_and_edits_the_default_group_0()
        {
            // 11 is one past the allowed 1–10 range; the next call checks an empty name.
            Assert.Contains("折扣请填写1-10以内数字", ShopSite.Submit(_admin, "/Admin/Member/GroupAdd.aspx", "name", "组" + Unique(), "discount", "11", "score", "0"));
            Assert.Contains("用户分组名称不能为空", ShopSite.Submit(_admin, "/Admin/Member/GroupAdd.aspx", "name", "", "discount", "5", "score", "0"));

            // Group 0 is the Group list's first edit link; saving it updates it rather than adding a group.
            Assert.Contains("value=\"普通会员\"", _admin.GetStringAsync("/Admin/Member/GroupAdd.aspx?id=0").Result);
            ShopSite.Submit(_admin, "/Admin/Member/GroupAdd.aspx?id=0", "name", "普通会员", "discount", "10", "score", "0", "isdef", "1");
            Assert.Equal(1, _site.Id("SELECT COUNT(1) FROM [shop_user_group] WHERE [dele] = 0 AND [name] = @p0", "普通会员"));
        }

        [Fact]
        public void Member_Main_lists_the_members_of_a_group_paged()
        {
            string u = Unique();
            int group = _site.Insert("INSERT INTO [shop_user_group] ([name], [discount]) VALUES (@p0, 100)", "页" + u);
            // Sixteen members share one name. Mobiles are "139" plus i padded to 8 digits, e.g. i
            // = 3 gives 13900000003. sex 2 is what renders as 女 below.
            for (int i = 0; i < 16; i++)
                _site.Scalar("INSERT INTO [shop_user] ([group_id], [name], [mobile], [sex]) VALUES (@g, @n, @m, 2)",
                    new SqlParameter("@g", group), new SqlParameter("@n", "会员" + u), new SqlParameter("@m", "139" + i.ToString("D8")));
            // A member in group 0 with a distinct name, which the group filter must leave out.
            _site.Scalar("INSERT INTO [shop_user] ([group_id], [name]) VALUES (0, @n)", new SqlParameter("@n", "别组" + u));

            string first = _admin.GetStringAsync("/Admin/Member/Main.aspx?category=" + group).Result;
            // 16 members with 15 on the first page; the total line reads 共16条, and page 2 must
            // hold exactly the remaining 1.
            Assert.Equal(15, Regex.Matches(first, "会员" + u).Count);
            Assert.Contains("共16条", first);
            Assert.Contains("女", first);
            Assert.DoesNotContain("别组" + u, first);
            // The pager link keeps the category filter, with & HTML-encoded as &amp;.
            Assert.Contains("category=" + group + "&amp;page=2", first);
            Assert.Single(Regex.Matches(_admin.GetStringAsync("/Admin/Member/Main.aspx?category=" + group + "&page=2").Result, "会员" + u).Cast<Match>());
        }

        [Fact]
        public void Member_action_deletes_members_and_only_groups_without_members()
        {
            int group = _site.Insert("INSERT INTO [shop_user_group] ([name], [discount]) VALUES (@p0, 100)", "删" + Unique());
            int a = _site.Insert("INSERT INTO [shop_user] ([group_id], [name]) VALUES (@p0, 'a')", group);
            int b = _site.Insert("INSERT INTO [shop_user] ([group_id], [name]) VALUES (@p0, 'b')", group);
            // GETs action.aspx and returns the bare body, which is a numeric result code.
            Func<string, string> action = q => _admin.GetStringAsync("/Admin/Member/action.aspx?" + q).Result;

            // A group that still has live members is not deleted: "0".
            Assert.Equal("0", action("action=groupdelete&id=" + group));
            // Group 0 is refused outright with "-1".
            Assert.Equal("-1", action("action=groupdelete&id=0"));
            // userdelete takes a comma-separated id list and answers with how many it deleted: "2"
            // here.
            Assert.Equal("2", action("action=userdelete&id=" + a + "," + b));
            Assert.Equal(2, Convert.ToInt32(_site.Scalar("SELECT SUM([dele]) FROM [shop_user] WHERE [id] IN (" + a + "," + b + ")")));
            // Once both members are soft-deleted the same group deletes with "1", so only live
            // members count.
            Assert.Equal("1", action("action=groupdelete&id=" + group));
            Assert.Equal(1, Convert.ToInt32(_site.Scalar("SELECT [dele] FROM [shop_user_group] WHERE [id] = " + group)));
            // Any unknown action answers "-1".
            Assert.Equal("-1", action("action=other&id=" + group));
        }

        [Fact]
        public void FileManager_creates_a_folder_uploads_into_it_lists_and_deletes()
        {
            string folder = "d" + Unique();
            const string page = "/Admin/FileManager/Default.aspx?target=img";
            // No file part: the action and name fields alone create the folder under Files.
            Assert.Contains("文件夹创建成功", Upload(_admin, page, "fileup", null, null, "action", "create", "name", folder));
            string dir = Path.Combine(_site.Root, "Files", folder);
            Assert.True(Directory.Exists(dir));

            // path is the URL-encoded form of /Files/<folder>/, so the following actions work
            // inside the new folder.
            string inside = page + "&path=%2fFiles%2f" + folder + "%2f";
            Assert.Contains("文件上传成功", Upload(_admin, inside, "fileup", "notes.txt", new byte[] { 104, 105 }, "action", "upload"));
            Assert.True(File.Exists(Path.Combine(dir, "notes.txt")));
            Assert.Contains("value=\"notes.txt\"", _admin.GetStringAsync(inside).Result);
            // Deleting a folder that still holds a file is refused with a 不为空 message.
            Assert.Contains("不为空", Upload(_admin, page, "fileup", null, null, "action", "delete", "folder", folder));

            Assert.Contains("删除成功", Upload(_admin, inside, "fileup", null, null, "action", "delete", "file", "notes.txt"));
            // After the file is gone the same folder delete succeeds and the directory is removed
            // from disk.
            Assert.Contains("删除成功", Upload(_admin, page, "fileup", null, null, "action", "delete", "folder", folder));
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void FileManager_upload_at_the_root_writes_the_thumbnails_and_refuses_other_types()
        {
            const string page = "/Admin/FileManager/Default.aspx?target=img";
            // Uploads at the root land in Files/upload/<yyyy>/<MMdd>, for example
            // Files/upload/2024/0315.
            string day = Path.Combine(_site.Root, "Files", "upload", DateTime.Now.ToString("yyyy"), DateTime.Now.ToString("MMdd"));
            // Snapshots the temp folder first so the new upload can be found by set difference;
            // the folder may not exist yet on the first upload of the day.
            string[] before = Directory.Exists(day + "/temp") ? Directory.GetFiles(day + "/temp") : new string[0];

            Assert.Contains("文件上传成功", Upload(_admin, page, "fileup", "photo.png", Png, "action", "upload"));
            // The server picks the stored name; Single asserts that exactly one new .png appeared
            // and yields its base name.
            string name = Path.GetFileNameWithoutExtension(Directory.GetFiles(day + "/temp", "*.png").Except(before).Single());
            // Thumbnails are written as .jpg under size-named subfolders 200 and 60, with the temp
            // file's base name.
            Assert.True(File.Exists(Path.Combine(day, "200", name + ".jpg")));
            Assert.True(File.Exists(Path.Combine(day, "60", name + ".jpg")));

            // A two-byte .exe is refused by its extension.
            Assert.Contains("不支持的文件类型", Upload(_admin, page, "fileup", "tool.exe", new byte[] { 77, 90 }, "action", "upload"));
            // ".jp" is only a piece of ".jpg" in the allowed list.
            Assert.Contains("不支持的文件类型", Upload(_admin, page, "fileup", "photo.jp", Png, "action", "upload"));
        }

        [Fact]
        public void FileManager_stays_inside_the_files_root()
        {
            const string page = "/Admin/FileManager/Default.aspx?target=img";
            // The application root and a sibling folder whose name starts with the root's show the root.
            string sibling = "Files" + Unique();
            // Creates a folder beside Files whose name starts with "Files", holding a file that
            // must never be listed.
            Directory.CreateDirectory(Path.Combine(_site.Root, sibling));
            File.WriteAllText(Path.Combine(_site.Root, sibling, "secret.txt"), "s");
            // Requesting the application root must not list its Admin folder.
            Assert.DoesNotContain("value=\"Admin\"", _admin.GetStringAsync(page + "&path=%2f").Result);
            Assert.DoesNotContain("secret.txt", _admin.GetStringAsync(page + "&path=%2f" + sibling + "%2f").Result);

            // Deleting a folder that does not exist reports failure rather than success.
            Assert.Contains("删除失败", Upload(_admin, page, "fileup", null, null, "action", "delete", "folder", "gone" + Unique()));
        }

        [Fact]
        public void SwfImgUpload_writes_thumbnails_a_row_and_the_list_that_loadswfupload_reads()
        {
            // Test.aspx hosts the form that posts to SwfImgUpload.aspx with the file field
            // Filedata.
            string test = _admin.GetStringAsync("/Admin/FileManager/Test.aspx").Result;
            Assert.Contains("action=\"SwfImgUpload.aspx\"", test);
            Assert.Contains("name=\"Filedata\"", test);

            // FileManager's upload the same day makes the dated folder first; both share it.
            Assert.Contains("文件上传成功", Upload(_admin, "/Admin/FileManager/Default.aspx?target=img", "fileup", "photo.png", Png, "action", "upload"));
            string name = "swf" + Unique();
            // SwfImgUpload answers "1" on success; the row's name is the uploaded file name
            // without its extension.
            Assert.Equal("1", Upload(_admin, "/Admin/FileManager/SwfImgUpload.aspx", "Filedata", name + ".png", Png));
            var row = _site.Query("SELECT [id], [path], [filename] FROM [shop_goods_image] WHERE [name] = @n", new SqlParameter("@n", name)).Rows[0];
            // The stored path is the dated upload folder with leading and trailing slashes.
            Assert.Equal("/Files/upload/" + DateTime.Now.ToString("yyyy/MMdd/"), row["path"]);
            // Trims the slashes so Path.Combine treats the stored path as relative to the site
            // root.
            string dir = Path.Combine(_site.Root, row["path"].ToString().Trim('/'));
            Assert.True(File.Exists(Path.Combine(dir, "200", row["filename"] + ".jpg")));
            Assert.True(File.Exists(Path.Combine(dir, "60", row["filename"] + ".jpg")));
            // loadswfupload must return JSON that includes the new row's id.
            Assert.Contains("\"id\":" + row["id"] + ",", _admin.GetStringAsync("/Admin/Shop/Action.aspx?action=loadswfupload").Result);

            // A non-image upload answers "-2".
            Assert.Equal("-2", Upload(_admin, "/Admin/FileManager/SwfImgUpload.aspx", "Filedata", "x.txt", new byte[] { 1 }));
        }
    }
}
