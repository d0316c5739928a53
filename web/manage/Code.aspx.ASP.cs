/*
 * Serves a numeric image code. Page_Load makes a four-digit string with RndNum and stores it in
 * session under "code". It then calls ValidateCode, which draws the string in red on a PNG that
 * replaces the whole response.
 */
#pragma warning disable 1591

namespace ASP {
    using System;
    
    
    /// <summary>
    /// manage_Code 的类
    /// </summary>
    public class manage_Code : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// form1 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        private void Page_Load(object sender, EventArgs e) {
            string code = RndNum(4);
            Session["code"] = code;
            ValidateCode(code);
        }
        
        /// <summary>
        /// The width is 9.5 pixels per digit, truncated to an int, so four digits give 38 by 18
        /// pixels. The graphics and bitmap are disposed before Response.End, which stops the
        /// request so no page markup follows the image bytes.
        /// </summary>
        private void ValidateCode(string VNum) {
            int width = (int)(VNum.Length * 9.5);
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(width, 18);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image);
            graphics.DrawString(VNum, new System.Drawing.Font("宋体", 12f), new System.Drawing.SolidBrush(System.Drawing.Color.Red), 0f, 0f);
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            Response.ClearContent();
            Response.ContentType = "image/Png";
            Response.BinaryWrite(stream.ToArray());
            graphics.Dispose();
            image.Dispose();
            Response.End();
        }
        
        /// <summary>
        /// Each digit comes from a cryptographic generator as a 32-bit value taken modulo 10.
        /// Whenever a digit equals the one before it, the whole code is discarded and the method
        /// starts over by recursion. With four digits, roughly 27% of attempts restart (1 − 0.9³).
        /// A VcodeNum of 0 returns an empty string.
        /// </summary>
        public string RndNum(int VcodeNum) {
            string allChar = "0,1,2,3,4,5,6,7,8,9";
            string[] allCharArray = allChar.Split(new char[] { ',' });
            string randomCode = "";
            int previous = -1;
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create()) {
                byte[] buffer = new byte[4];
                for (int i = 1; i < VcodeNum + 1; i++) {
                    rng.GetBytes(buffer);
                    int index = (int)(BitConverter.ToUInt32(buffer, 0) % 10);
                    if (previous != -1 && previous == index) {
                        return RndNum(VcodeNum);
                    }
                    previous = index;
                    randomCode += allCharArray[index];
                }
            }
            return randomCode;
        }
        
        /// <summary>
        /// Profile 属性。
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// ApplicationInstance 属性。
        /// </summary>
        protected new ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
    }
}

#pragma warning restore 1591
