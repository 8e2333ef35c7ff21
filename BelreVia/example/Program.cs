/*
 * Turns command-line arguments into colour stops and an optional value range on a LutPainter. It
 * paints the painter over a white 640 by 90 bitmap and saves the result as PNG to the first
 * argument.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

namespace BelreVia.Example
{
    /// <summary>
    /// Paints a lookup table into a PNG:
    /// BelreVia.Example.exe OUT.png PERCENT:COLOUR... [MIN..MAX]
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Needs the output path and at least two more arguments; otherwise it prints the usage
            // line and exits with code 1.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: BelreVia.Example.exe OUT.png 0:Blue 40:Lime 100:Red [MIN..MAX]");
                return 1;
            }
            LutPainter painter = new LutPainter();
            for (int i = 1; i < args.Length; i++)
            {
                // An argument that splits on ".." into exactly two parts, such as "10..30", sets
                // the custom range instead of adding a stop. The invariant culture keeps "." as
                // the decimal point whatever the machine's locale.
                string[] range = args[i].Split(new[] { ".." }, StringSplitOptions.None);
                if (range.Length == 2)
                {
                    painter.SetCustomRange(float.Parse(range[0], CultureInfo.InvariantCulture),
                                           float.Parse(range[1], CultureInfo.InvariantCulture));
                    continue;
                }
                // Any other argument is read as PERCENT:COLOUR, so "40:Lime" adds a stop at 40
                // whose colour is looked up by name.
                string[] stop = args[i].Split(':');
                painter.bins.Add(new BinData
                {
                    BinRange = float.Parse(stop[0], CultureInfo.InvariantCulture),
                    BinColor = Color.FromName(stop[1])
                });
            }

            painter.Font = new Font(FontFamily.GenericSansSerif, 8);
            using (Bitmap bitmap = new Bitmap(640, 90))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                painter.PaintTo(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                bitmap.Save(args[0], ImageFormat.Png);
            }
            return 0;
        }
    }
}
