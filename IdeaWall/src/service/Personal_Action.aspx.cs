/*
 * Handles form posts for personal-account actions. Page_Load turns off caching and sends the
 * Command parameter to one handler. Each handler works for UserOD.Current_ID through a UserOD
 * instance, then records a status code with a message through Common.SetActionResult. The codes
 * are "0" for success, "1" for failure and "2" for a partial invite result. The handler then
 * disposes the UserOD and redirects, so the destination page can show the stored result. An
 * unknown or missing Command runs no handler and sends no redirect.
 */
namespace IdeaWall.service
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using Ideas;
	using IdeaUpload;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
/// <summary>
/// Personal_Action 的摘要说明。
/// </summary>
public class Personal_Action : System.Web.UI.Page
{
	private void Page_Load(object sender, System.EventArgs e)
	{
		// 在此处放置用户代码以初始化页面

		Response.Buffer=true;
		// As in the AJAX page, an expiry in the past plus no-cache keeps browsers from reusing an
		// earlier response.
		Response.ExpiresAbsolute=DateTime.Now-new TimeSpan(1,0,0);
		Response.Expires=0;
		Response.CacheControl ="no-cache";


		switch(Request.Params["Command"])
		{
			case "Modify_Info":
				this.Modify_Info();
				break;

			case "Modify_Safe":
				this.Modify_Safe();
				break;

			case "User_Header_Delete":
				this.User_Header_Delete();
				break;

			case "Invite_Send":
				this.Invite_Send();
				break;

			case "Message_Send":
				this.Message_Send();
				break;

			case "Messages_Delete":
				this.Messages_Delete();
				break;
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


	private void Modify_Info()
	{
		string Redirect_To;

		Ideas.UserOD userOD=new UserOD();
		int UserID = UserOD.Current_ID;
		Ideas.Record rd=userOD.User_Detail_By_ID(UserID);
		

		// The raw form strings and the uploaded header file go straight to User_Modify_Base. Its
		// boolean result only picks the message, because both branches redirect to the same page.
		if(userOD.User_Modify_Base(UserID,Request.Params["nick"],
			Request.Params["sex"],
			Request.Params["birthday"],
			Request.Params["mood"],
			Request.Files["header"]))
		{
			Redirect_To="../Personal/Default.aspx";
			Common.SetActionResult("0","修改个人信息成功");
		}
		else
		{
			Redirect_To="../Personal/Default.aspx";
			Common.SetActionResult("1","修改个人信息失败");
		}
        
		userOD.Dispose();
		// Response.Redirect(url) ends the response by default, so Dispose and SetActionResult must
		// run before it.
		Response.Redirect(Redirect_To);
	}
	
	private void Modify_Safe()
	{
		string Redirect_To;
		
		Ideas.Encrypt en = new Encrypt();
		Ideas.UserOD userOD=new UserOD();
		Ideas.Record rd=userOD.User_Detail_By_ID(UserOD.Current_ID);

		// The submitted old password is run through Encrypt.EncryptString and compared with the
		// stored Password string. On a mismatch the user goes back to the safety form instead of
		// the profile page.
		if(rd.GetString("Password")==en.EncryptString(Request.Params["oldpass"]))
		{
			if(userOD.User_Modify_Safe(UserOD.Current_ID,Request.Params["password"]))
			{
				Redirect_To="../Personal/Default.aspx";
				Common.SetActionResult("0","修改密码安全信息成功");
			}
			else
			{
				Redirect_To="../Personal/Default.aspx";
				Common.SetActionResult("1","修改密码安全信息失败");
			}
		}
		else
		{
			Redirect_To="../Personal/Infos/Safe.aspx";
			Common.SetActionResult("1","您提供的旧密码不正确");
		}
        
		userOD.Dispose();
		Response.Redirect(Redirect_To);
	}
	
	private void User_Header_Delete()
	{
		string Redirect_To;

		Ideas.UserOD userOD=new UserOD();
		int UserID = UserOD.Current_ID;
		Ideas.Record rd=userOD.User_Detail_By_ID(UserID);
		

		if(userOD.User_Header_Delete(UserID))
		{
			Redirect_To="../Personal/Default.aspx";
			Common.SetActionResult("0","删除用户头像图片成功");
		}
		else
		{
			Redirect_To="../Personal/Default.aspx";
			Common.SetActionResult("1","删除用户头像图片失败");
		}
        
		userOD.Dispose();
		Response.Redirect(Redirect_To);
	}
	
	private void Invite_Send()
	{
		int SuccessCount=0,FailCount=0;
		string Redirect_To,ActionMessage;
		
		// Semicolons become commas so either separator works. For example, "a; b" splits into "a"
		// and " b", and the leading space is trimmed wherever the address is used.
		string recvnames=Request.Params["email"].Replace(";",",");
		string title=Request.Params["title"];
		// Carriage returns become <br> and double spaces become "&nbsp; ", so the plain-text
		// content keeps its line breaks and spacing in the HTML mail.
		string content=Request.Params["content"].Replace("\r","<br>").Replace("  ", "&nbsp; ");
		string[] recvs=recvnames.Split(System.Convert.ToChar(","));
		

		int SenderID = UserOD.Current_ID;
		
		Ideas.UserOD userOD=new UserOD();
		
		ActionMessage="邀请函发送结果<br>";
		
		for(int i=0;i<recvs.Length;i++)
		{
			// Blank entries, such as the one after a trailing separator, are skipped and counted
			// as neither success nor failure.
			if (!Base.isNull(recvs[i]))
			{	
				// An empty invite code means the address is already registered. That address
				// counts as a failure and gets no mail.
				string Invite_Code=userOD.User_Invite_Send(recvs[i].Trim(),SenderID);
				if(Base.isNull(Invite_Code))
				{
					ActionMessage+=(recvs[i]+" 已经注册！<br>");
					FailCount++;
					continue;
				}
				
				string body=content+"<br> <br>点击下面的链接即可注册成为会员(如果链接无法点击，可以复制链接到地址栏，按回车即可开始注册)<br>";
				// The registration link carries the address and its invite code as query
				// parameters, and it is built from Common.Domain plus Common.Local.
				body+=("<a href=\""+Common.Domain+Common.Local+"/member/join.aspx?email="+recvs[i]+"&code="+Invite_Code+"\" target=\"_blank\">"+Common.Domain+Common.Local+"/member/join.aspx?email="+recvs[i]+"&code="+Invite_Code+"\r\n</a>");
				
				if(SMTPMail.SendMail(recvs[i].Trim(),title,body))
				{
					ActionMessage+=(recvs[i]+" 发送成功！<br>");
					SuccessCount++;
				}
				else
				{
					ActionMessage+=(recvs[i]+" 发送失败！<br>");
					FailCount++;
				}
			}
		}
		
		userOD.Dispose();		
		
		// The result is "0" when nothing failed, "1" when everything failed, and "2" when the
		// outcome is mixed. For example, two sent plus one already registered gives "2". With no
		// usable recipients, FailCount stays 0, so the result is "0" with only the heading.
		if(FailCount>0)
		{
			if(SuccessCount==0)
				Common.SetActionResult("1",ActionMessage);
			else
				Common.SetActionResult("2",ActionMessage);
		}
		else
		{
			Common.SetActionResult("0",ActionMessage);
		}
		

		
		Redirect_To="../Personal/Default.aspx";
		
		Response.Redirect(Redirect_To);
	}
	
	private void Message_Send()
	{
		string Redirect_To;

		Ideas.UserOD userOD=new UserOD();
		int SenderID = UserOD.Current_ID;
		
		// The recvsid value is passed on as received, and Message_Post decides how to read the
		// recipient list.
		if(userOD.Message_Post(
			SenderID,
			Request.Params["recvsid"],
			Request.Params["title"],
			Request.Params["content"]))
		{
			Redirect_To="../Personal/Messages/Default.aspx";
			Common.SetActionResult("0","发送站内消息成功");
		}
		else
		{
			Redirect_To="../Personal/Messages/Default.aspx";
			Common.SetActionResult("1","发送站内消息失败");
		}
        
		userOD.Dispose();
		Response.Redirect(Redirect_To);
	}
	
	private void Messages_Delete()
	{
		string Redirect_To;

		// The Message value is handed to Messages_Delete unparsed, so its format is whatever that
		// method expects.
		string MessageString = Request.Params["Message"];
		Ideas.UserOD userOD=new UserOD();
		
		if(userOD.Messages_Delete(MessageString))
		{
			Common.SetActionResult("0","恭喜您！删除选中的站内消息成功。");
			Redirect_To="../Personal/Messages/Default.aspx";
		}
		else
		{
			Common.SetActionResult("1","对不起！删除选中的站内消息失败。");
			Redirect_To="../Personal/Messages/Default.aspx";
		}
		
		userOD.Dispose();
		Response.Redirect(Redirect_To);
	}
}
}
