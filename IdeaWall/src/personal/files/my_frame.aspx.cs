/*
 * Serves the upload frame in two modes, chosen by the _Upload_Command parameter. On a normal load
 * it writes the current user ID into a hidden field, registers the bok button with Upload, and
 * emits a script that calls parent.addFile() once the frame loads. On an Upload_File post it walks
 * every form key and builds an UploadFile from the posted user ID and that key. Each key that
 * carries a file name is recorded through File_Upload, and image types also get a mini_ copy. It
 * then returns an HTML list of the uploaded names and a script that rewrites the parent page's
 * buttons and message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ideas;
using IdeaUpload;

namespace IdeaWall.personal.files
{
	/// <summary>
	/// 操作资源
	/// </summary>
	public class my_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Carries the user ID from the first render to the upload post, where it is read back from
		/// Request.Params.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden	_Upload_UserID;
		protected System.Web.UI.WebControls.Literal				scriptOnLoad;
		protected System.Web.UI.WebControls.Literal				fileResult;
		protected System.Web.UI.HtmlControls.HtmlInputButton	bok;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.Params["_Upload_Command"] == "Upload_File") // 进行文件上载
			{
				string _info	= "";		// 记录文件上传信息
				
				// Every form key is tried, not only file inputs; keys whose UploadFile has no file
				// name are skipped by the isNull check.
				for(int i = 0; i < Request.Form.Count; i++)
				{
					// 全部以基础组件类来操作
					UploadFile upfile	= new UploadFile( Request.Params["_Upload_UserID"], Request.Form.Keys[i]);

					// 判断是否有文件名
					if( !Base.isNull(upfile.FileName) )	// 临时文件名
					{
						UserOD	OD	= new UserOD();

						// 判断照片类型
						string	imgext	= ".jpeg.jpg.gif.png.bmp";
						// The display name comes from a companion field named after the key plus
						// "_name"; for example, key "file1" reads "file1_name".
						string	_name	= Photo.GetFullname(Request.Params[Request.Form.Keys[i] + "_name"]);
						// The stored path is built from the Local root, the configured UploadPath,
						// a per-user folder user_<id> and the file name; Photo.GetLocal is applied
						// to it before resizing.
						string	_big	= Common.Local + Base.GetConfig("UploadPath") + "user_" + UserOD.Current_ID + "/" + upfile.FileName;
						string	_small	= "";

						// Appending "" turns a null extension into an empty string, so IndexOf
						// never sees null; a leading dot is then stripped, so ".JPG" becomes
						// "JPG".
						string	_ext	= Photo.GetExtension( upfile.FileName ) + "";
						if(_ext.IndexOf(".") >= 0)
							_ext = _ext.Substring(1);

						// The image test wraps both the list and the lower-cased extension in
						// dots, so only whole extensions match. "jpg" becomes ".jpg." and is found
						// in ".jpeg.jpg.gif.png.bmp.", while "pg" gives ".pg." and an empty
						// extension gives "..", and neither is found. The finally block disposes
						// the UserOD instance even when resizing or File_Upload throws; the
						// exception still leaves the loop.
						try
						{
						// 生成压缩图片
						if((imgext + ".").IndexOf("." + _ext.ToLower() + ".") >= 0)
						{
							// Only images get a _small path; for every other file it stays "" when
							// passed to File_Upload.
							_small	= Common.Local + Base.GetConfig("UploadPath") + "user_" + UserOD.Current_ID + "/mini_" + upfile.FileName;
							Photo.PhotoSaveAs(_small, 100, 100, Photo.GetLocal(_big), 0);
						}

						// 写入到记录
						OD.File_Upload(_name, _big, _small, _ext, upfile.FileSize);

						}
						finally
						{
						// 释放资源
						OD.Dispose();
						}
							
						// web 可返回的提示信息
						_info	+= "<div class=\"file_item\">";
						// The icon is picked by extension as <ext>.gif under /images/extensions.
						// The name is read again from the _name field and HTML-encoded before it
						// enters the markup.
						_info	+= "<div class=\"file_name\"><img src=\"" + Common.Local + "/images/extensions/" + _ext + ".gif\"> " +  HttpUtility.HtmlEncode(Photo.GetFullname(Request.Params[Request.Form.Keys[i] + "_name"]))  + "</div>";
						_info	+= "<div class=\"file_link\">[<font class=success><b>上传成功</b></font>]</div>";
						_info	+= "</div>";
					}
				}
				
				// 返回结果
				fileResult.Text = _info;

				// 添加结果脚本
				string _code = "<script language=\"javascript\"> \r\n";
				_code	+= "<!-- \r\n";
				_code	+= "	window.onload = function(){ \r\n";
				// In C#, \\\" yields \" inside the JavaScript string, which becomes a plain double
				// quote inside the single-quoted onclick attribute.
				_code	+= "		var _buttons = \"<input type='button' id='b1' value='继续上传' onclick='window.open(\\\"upload.aspx\\\",\\\"_top\\\",\\\"\\\");'> \"; \r\n";
				_code	+= "			_buttons +=\"<input type='button' id='b2' value='关闭窗口' onclick='top.close();'>\"; \r\n";
				// The parent document must contain elements with the ids file_button, file_link
				// and file_result, or these assignments fail in the browser.
				_code	+= "			parent.document.getElementById(\"file_button\").innerHTML = _buttons; \r\n";
				_code	+= "			parent.document.getElementById(\"file_link\").innerHTML = \"<a href='upload.aspx'>[继续上传]</a>\"; \r\n";
				_code	+= "			parent.document.getElementById(\"file_result\").innerHTML = \"<font color='#969696'>您现在可以关闭当前窗口或者继续上传文件。</font>\"; \r\n";
				_code	+= "	} \r\n";
				_code	+= "--> \r\n";
				_code	+= "</script>";

				// 注册
				scriptOnLoad.Text = _code;
			}
			else	// 默认页面载入
			{
				// 输出当前页面状态
				string _code = "<script language=\"javascript\"> \r\n";
				_code	+= "<!-- \r\n";
				_code	+= "window.onload = function(){ \r\n";
				// parent.addFile must exist in the hosting window; it is called only after this
				// frame has loaded.
				_code	+= "		parent.addFile(); \r\n";
				_code	+= "} \r\n";
				_code	+= "--> \r\n";
				_code	+= "</script>";
				// 注册
				scriptOnLoad.Text = _code;

				// 对用户id输出
				_Upload_UserID.Value = UserOD.Current_ID.ToString();

				// 上传按钮的控制
				Upload u			= new Upload();
				u.RegisterProgressBar(bok);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
