using System.Drawing;
using System.Drawing.Text;
using System.Text;

namespace DormeRen
{
    /// <summary>
    /// Gives a character's dot pattern for the keypad's LCD cells as a string of '0' and '1'. The
    /// 6x6 cells are 6 rows of 8 dots, row by row; the 12x16 and 16x16 cells are columns of 16
    /// dots, one column after another.
    /// </summary>
    public class LedPanel
    {
        public string GetCode6x6(string str)
        {
            return Draw(str, 8, 6, false);
        }

        public string GetCode12x16(string str)
        {
            return Draw(str, 12, 16, true);
        }

        public string GetCode16x16(string str)
        {
            return Draw(str, 16, 16, true);
        }

        public string GetCodeYes6x6(string str)
        {
            return GetCode6x6(Filler(str));
        }

        public string GetCodeYes12x16(string str)
        {
            return GetCode12x16(Filler(str));
        }

        public string GetCodeYes16x16(string str)
        {
            return GetCode16x16(Filler(str));
        }

        /// <summary>
        /// getYesMatrix pads names with these two characters, which stand for blank cells.
        /// </summary>
        private static string Filler(string str)
        {
            return (str == "凅" || str == "凎") ? " " : str;
        }

        /// <summary>
        /// Draws the text centred in a width x height cell with one bit a pixel, no
        /// anti-aliasing, and reads every pixel the text covers as '1'.
        /// </summary>
        private static string Draw(string str, int width, int height, bool byColumn)
        {
            StringBuilder code = new StringBuilder(width * height);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            using (Bitmap cell = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(cell))
                using (Font font = new Font(FontFamily.GenericSansSerif, height, GraphicsUnit.Pixel))
                {
                    g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    g.DrawString(str, font, Brushes.Black, new Rectangle(0, 0, width, height), sf);
                }
                for (int i = 0; i < width * height; i++)
                {
                    int x = byColumn ? i / height : i % width;
                    int y = byColumn ? i % height : i / width;
                    code.Append(cell.GetPixel(x, y).A > 0 ? '1' : '0');
                }
            }
            return code.ToString();
        }
    }
}
