/*
 * Takes one image posted as "Filedata", saves it under a dated folder, and writes one JPEG
 * thumbnail for each entry of the ThumbSize setting, adding a text or image watermark where the
 * entry asks for one. It then inserts a shop_goods_image row and appends the image to a per-admin
 * JSON list file. The response body is a short status code: "1" for success, "0" for a missing or
 * out-of-range file, "-1" for an empty file name, "-2" for a disallowed extension and "-9" when no
 * new row id comes back. Any exception is logged and answered with HTTP 500.
 */
using System;
using System.Data;
using System.Linq;
using PRINELIN.Common;
using System.Web;
using PRINELIN.Model;
using System.Collections.Generic;
using Newtonsoft.Json;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.FileManager
{
    public class SwfImgUpload : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                HttpPostedFile postFile = Request.Files["Filedata"];
                if(postFile == null)
                {
                    Response.Write("0");
                    return;
                }


                // ContentLength is in bytes, so UploadLimit is read as a byte count; zero-length
                // files are rejected as well.
                if (postFile.ContentLength < 1 || postFile.ContentLength > Utils.GetConfigInt("UploadLimit"))
                {
                    Response.Write("0");
                    return;
                }

                 string filename = Utils.FileName(postFile.FileName);
                 if (filename == "")
                 {
                     Response.Write("-1");
                     return;
                 }

                 string extension = Utils.FileExt(postFile.FileName);
                 // The extension is looked up by substring search in the joined list, so ".png" is
                 // found and ".pdf" is not.
                 if (".jpg.jpeg.gif.bmp.png".IndexOf(extension) == -1)
                 {
                     Response.Write("-2");
                     return;
                 }

            
                 //不带文件名的路径
                 string vpath = PRINELIN.Common.Config.FilesPath + "upload/" + DateTime.Now.ToString("yyyy/MMdd/");
                 if (!vpath.EndsWith("/")) vpath += "/";
                 string ppath = Utils.MapPath(vpath);
                 // The format yyyy/MMdd gives a folder per year and a subfolder per month and day,
                 // so the new name only needs the time of day, down to ten-thousandths of a
                 // second.
                 string newFilename = DateTime.Now.ToString("HHmmssffff");

                 if (!ppath.EndsWith("\\") && !ppath.EndsWith("/")) ppath += "\\";


                 // The upload is first saved into a temp subfolder, and every thumbnail is read
                 // from that copy.
                 Utils.FolderCreate(ppath + "temp\\", false);

                 postFile.SaveAs(ppath + "temp\\" + newFilename + extension);



                 //生成缩略图
                 string[] thumbnails = Utils.GetConfigString("ThumbSize").Split(new char[] { '|' });


                 string[][] thumb;
                 thumb = thumbnails.Select(t => t.Split(new char[] { ',' })).ToArray();//切出缩略图数组


                 foreach (string[] t in thumb)//单个缩略图处理

                 {
                     Utils.FolderCreate(ppath + t[0], false);//创建目录，不要忘分隔符

                     // Flag 0 writes the thumbnail straight into the size folder. Flag 1 adds the
                     // WaterText text, and any other value adds the WaterPath image, both through
                     // an intermediate temp thumbnail that is deleted afterwards. Every output is
                     // named newFilename + ".jpg".
                     if (Convert.ToInt32(t[3]) == 0)
                     {
                         //0不加水印
                         Utils.ImageThumbnail(ppath + "temp/" + newFilename + extension, ppath + t[0] + "/" + newFilename + ".jpg", Convert.ToInt32(t[0]), Convert.ToInt32(t[1]), t[2]);
                     }
                     else {
                         //生成原图缩略图
                         Utils.ImageThumbnail(ppath + "temp/" + newFilename + extension, ppath + "temp/" + newFilename +"_"+ t[0] + extension, Convert.ToInt32(t[0]), Convert.ToInt32(t[1]), t[2]);


                    
                         //水印图片或文字
                         if (Convert.ToInt32(t[3]) == 1)
                         {
                             //文字
                             Utils.ImageAddWater(ppath + "temp/" + newFilename + "_" + t[0] + extension, ppath + t[0] + "/" + newFilename + ".jpg", 4, Utils.GetConfigString("WaterText"), 80, "Verdana", 12);
                         }
                         else {
                             //图片
                             Utils.ImageAddWater(ppath + "temp/" + newFilename + "_" + t[0] + extension, ppath + t[0] + "/" + newFilename + ".jpg", 4, Utils.GetConfigString("WaterPath"), 80, 80);
                         }
                         //删除原图缩略图
                         Utils.FileDelete(ppath + "temp/" + newFilename + "_" + t[0] + extension, false);


                     }
                 }

                //新增图片表记录
                goods_image model = new goods_image
                {
                    admin_id = Admin.id,
                    name = filename,
                    path = vpath,
                    filename = newFilename,
                    fileext = ".jpg"
                };
                // Placeholder {4} is model.fileext, so ext and fileext both end up as ".jpg".
                // goods_id and iscover keep the defaults of goods_image, since the initializer
                // does not set them. SELECT @@IDENTITY returns the new row id.
                string sql = "INSERT INTO [shop_goods_image] ([admin_id], [goods_id], [iscover], [name], [ext], [path], [filename], [fileext]) VALUES ({0},{1},{2},'{3}','{4}','{5}','{6}','.jpg');SELECT @@IDENTITY;";
                int image_id = Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format(sql, model.admin_id, model.goods_id, model.iscover, (model.name ?? "").Replace("'", "''"), model.fileext, model.path, model.filename)));//返回图片ID用于关联商品用
                if (image_id < 1)
                {
                    Response.Write("-9");
                    return;
                }

                // swfimgupload_<admin id>.txt holds this admin's uploads as a JSON array. An empty
                // read starts a new list, and the whole list is rewritten with the new entry,
                // which carries the database id.
                string files = Utils.FileRead(PRINELIN.Common.Config.FilesPath + "swfimgupload_" + Admin.id + ".txt", true);
                //实例化图片JSON对象列表
                List<goods_image> list = files == "" ? new List<goods_image>() : JsonConvert.DeserializeObject<List<goods_image>>(files);
                model.id = image_id;
                list.Add(model);//推进列表
                Utils.FileWrite(PRINELIN.Common.Config.FilesPath + "swfimgupload_" + Admin.id + ".txt", true, JsonConvert.SerializeObject(list), false);
                
                Response.Write("1");

            }
            catch (Exception ex)
            {
                WriteLog(ex); //write log
                Response.Clear(); //clear opened response
                Response.StatusCode = 500; //set status code
                Response.Write("Error Initializing Forms Authentication");
                    
            }

        }
    }
}
