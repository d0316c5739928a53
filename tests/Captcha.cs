using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Site.Tests
{
    /// <summary>Reads the sign-in code from the PNG that manage/Code.aspx serves, by drawing every code that
    /// manage_Code can draw (four digits 0-9, no digit twice in a row) the same way and comparing the pixels.</summary>
    public static class Captcha
    {
        public static string Read(byte[] png)
        {
            bool[] served = Pixels(new Bitmap(new MemoryStream(png)));
            foreach (string code in Codes())
            {
                using (var bmp = new Bitmap((int)(code.Length * 9.5), 18))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.DrawString(code, new Font("宋体", 12), new SolidBrush(Color.Red), 0, 0);
                    if (Pixels(bmp).SequenceEqual(served)) return code;
                }
            }
            throw new Exception("the code could not be read");
        }

        static System.Collections.Generic.IEnumerable<string> Codes()
        {
            for (int a = 0; a < 10; a++) for (int b = 0; b < 10; b++) for (int c = 0; c < 10; c++) for (int d = 0; d < 10; d++)
                if (a != b && b != c && c != d) yield return "" + a + b + c + d;
        }

        static bool[] Pixels(Bitmap bmp)
        {
            var r = new bool[bmp.Width * bmp.Height];
            for (int y = 0; y < bmp.Height; y++) for (int x = 0; x < bmp.Width; x++) r[y * bmp.Width + x] = bmp.GetPixel(x, y).A > 0;
            return r;
        }
    }
}
