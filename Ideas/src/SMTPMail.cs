/*
 * Sends one HTML message through System.Web.Mail. The sender address, server, account and password
 * come from Base.GetConfig, and SMTP authentication is turned on through the CDO configuration
 * fields.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mail;
using System.Drawing.Drawing2D;

namespace Ideas {
    public class SMTPMail {
        public static bool SendMail(String To, String Subject, String Body) {
            MailMessage Mail = new MailMessage();

            Mail.To           = To;
            Mail.From         = Base.GetConfig("smtpEmail");
            Mail.Subject      = Subject;
            Mail.Body         = Body;
            Mail.BodyEncoding = System.Text.Encoding.Default;
            Mail.BodyFormat   = MailFormat.Html;

            // A value of 1 selects basic authentication with the account and password given next.
            Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");   
            Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", Base.GetConfig("smtpAccount"));   
            Mail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", Base.GetConfig("smtpPassword"));

            // SmtpServer is static, so this setting is shared by every sender in the process.
            SmtpMail.SmtpServer = Base.GetConfig("smtpServer");
            
            // Returns true on success; any failure is rethrown, so the method never returns false.
            try
            {
                SmtpMail.Send(Mail);    
                return true; 
               
            }
            catch (Exception ex)
            {
                throw  ex;  
                
            }
            finally {
                Mail  = null;
            }
        }
    }
}
