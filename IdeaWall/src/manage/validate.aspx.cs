/*
 * Produces a captcha image. It picks four random characters, stores them in
 * Session["ValidateCode"] so a later request can compare against them, and writes them to the
 * response as a JPEG. No-cache headers make every request yield a fresh code and image, and
 * postbacks produce nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

namespace IdeaWall.manage {
    public class validate : System.Web.UI.Page {
        private void Page_Load(object sender, EventArgs e) {

            if (!IsPostBack) {
                Response.Buffer = true;
                Response.ExpiresAbsolute = DateTime.Now - new System.TimeSpan(1, 0, 0);
                Response.Expires = 0;
                Response.CacheControl = "no-cache";

                // The character set has 36 symbols: the 26 lowercase letters followed by the
                // digits 1 to 9 and then 0.
                char[] content = { 'a','b','c','d','e','f','g','h','i','j','k','l','m',
		                        'n','o','p','q','r','s','t','u','v','w','x','y','z',
		                        '1','2','3','4','5','6','7','8','9','0'};
                string code = "";
                byte[] randomBytes = new byte[4];
                // Four bytes come from the cryptographic generator, one per character.
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) rng.GetBytes(randomBytes);
                // Each byte (0 to 255) is reduced modulo 36 to index the character set. For
                // example, byte 200 gives 200 % 36 = 20, which is 'u'.
                for (int i = 0; i < 4; i++) code += content[randomBytes[i] % content.Length];
                // The session is written before drawing, so it holds the code even if image
                // creation fails afterwards.
                Session["ValidateCode"] = code;
                if (Session["ValidateCode"].ToString() != "") {
                    // The 60 by 21 pixel canvas is filled white, then the code is drawn in red at
                    // size 16 from the top-left corner.
                    Bitmap bitmap = new Bitmap(60, 21);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    SolidBrush white = new SolidBrush(Color.White), red = new SolidBrush(Color.Red);
                    Font font = new Font("宋体", 16);
                    graphics.FillRectangle(white, 0, 0, bitmap.Width, bitmap.Height);
                    graphics.DrawString(Session["ValidateCode"].ToString(), font, red, 0, 0);
                    // Saving straight to Response.OutputStream makes the JPEG bytes the page's
                    // output; every drawing object is disposed afterwards.
                    bitmap.Save(Response.OutputStream, ImageFormat.Jpeg);
                    font.Dispose(); red.Dispose(); white.Dispose(); graphics.Dispose(); bitmap.Dispose();
                }
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
