/*
 * Renders a random four-digit code as a small red PNG that makes up the whole response, and stores
 * the same digits in Session["code"] for the sign-in form to compare. Page_Load gets the digits
 * from RndNum, saves them, then passes them to ValidateCode, which draws the image and ends the
 * response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using PelsaVio.Web;
public partial class manage_Code : System.Web.UI.Page
{
    private void Page_Load(object sender, EventArgs e)
    {
        string VNum = RndNum(4);
        Session["code"] = VNum;
        ValidateCode(VNum);
    }
    private void ValidateCode(string VNum)
    {
        // The width is 9.5 pixels per character, truncated, so four digits give (int)38.0 = 38
        // pixels at a fixed height of 18.
        int n = (int)(VNum.Length * 9.5);
        Bitmap bmp = new Bitmap(n, 18);
        Graphics g = Graphics.FromImage(bmp);
        g.DrawString(VNum, new Font("宋体", 12), new SolidBrush(Color.Red), 0, 0);
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
        Response.ClearContent();
        Response.ContentType = "image/Png";
        Response.BinaryWrite(ms.ToArray());
        g.Dispose();
        bmp.Dispose();
        // Ending the response here keeps page markup from being appended after the image bytes.
        Response.End();
    }
    public string RndNum(int VcodeNum)
    {
        string Vchar = "0,1,2,3,4,5,6,7,8,9";
        string[] VcArray = Vchar.Split(new Char[] { ',' });
        string VNum = "";
        int previous = -1;
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[1];
            for (int i = 1; i < (VcodeNum + 1); i++)
            {
                do
                {
                    rng.GetBytes(buffer);
                } while (buffer[0] >= 250);
                int index = buffer[0] % 10;
                if (previous != -1 && previous == index)
                {
                    // A repeated neighbour throws the partial code away and starts afresh, so no
                    // two adjacent digits are equal. If zero digits are requested, the loop never
                    // runs and an empty string is returned.
                    return RndNum(VcodeNum);
                }
                previous = index;
                VNum += VcArray[index];
            }
        }
        return VNum;
    }
}
