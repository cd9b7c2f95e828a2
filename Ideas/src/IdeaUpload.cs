/*
 * Saves one posted file into a per-user upload folder under a newly generated name and keeps that
 * name and its byte size. It also makes an upload button disable itself and submit its form from
 * script.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;

using Ideas;

namespace IdeaUpload
{
    /// <summary>
    /// 保存以 Name 提交的上传文件
    /// </summary>
    public class UploadFile
    {
        public string FileName;
        public long FileSize;

        public UploadFile(string UserID, string Name)
        {
            HttpPostedFile File = HttpContext.Current.Request.Files[Name];
            // A missing or empty file leaves FileName null and FileSize 0, so callers can tell
            // that nothing was saved.
            if (File == null || File.ContentLength == 0)
                return;

            string NewName = Photo.MakeNewFilename(Photo.GetExtension(File.FileName));
            // The target folder is Common.Local plus the UploadPath setting plus "user_" and the
            // UserID, so each user's files sit in their own directory.
            File.SaveAs(Photo.GetLocal(Common.Local + Base.GetConfig("UploadPath") + "user_" + UserID + "/" + NewName));
            FileName = NewName;
            FileSize = File.ContentLength;
        }
    }

    /// <summary>
    /// 上传按钮的进度提示
    /// </summary>
    public class Upload
    {
        public void RegisterProgressBar(HtmlInputButton Button)
        {
            // Disabling the button stops a second click from sending the form again while the
            // first upload is still running.
            Button.Attributes["onclick"] = "this.disabled=true;this.value='正在上传...';this.form.submit();";
        }
    }
}
