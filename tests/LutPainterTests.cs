/*
 * Paints a LutPainter with three stops (blue at 0, lime at 40, red at 100) onto white bitmaps. The
 * tests check the bar's end colours, where each stop marker sits in the control strip, that range
 * changes alter the saved PNG, and which sizes CanPaint accepts. PaintTo fills pntArea,
 * controlArea and each bin's Area, and the tests read these back after painting.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BelreVia;
using Xunit;

namespace Tests
{
    public class LutPainterTests
    {
        static LutPainter Blue40LimeRed()
        {
            LutPainter painter = new LutPainter { Font = new Font(FontFamily.GenericSansSerif, 8) };
            painter.bins.Add(new BinData { BinRange = 0, BinColor = Color.Blue });
            painter.bins.Add(new BinData { BinRange = 40, BinColor = Color.Lime });
            painter.bins.Add(new BinData { BinRange = 100, BinColor = Color.Red });
            return painter;
        }

        static Bitmap Paint(LutPainter painter)
        {
            Bitmap bitmap = new Bitmap(700, 90);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Every painting here must report success, so a later assertion never examines a
                // bitmap that was left blank.
                Assert.True(painter.PaintTo(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height)));
            }
            return bitmap;
        }

        static byte[] Png(Bitmap bitmap)
        {
            using (MemoryStream png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        static void AssertNear(Color expected, Color actual)
        {
            // Sums the per-channel differences, so a pixel passes within 24 of the expected
            // colour; this tolerates slight blending near the bar's ends.
            Assert.InRange(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B), 0, 24);
        }

        [Fact]
        public void PaintToDrawsTheBarAndAMarkerForEachStop()
        {
            LutPainter painter = Blue40LimeRed();
            Bitmap bitmap = Paint(painter);

            Rectangle bar = painter.pntArea;
            int middle = bar.Top + bar.Height / 2;
            // The samples sit one pixel in from the bar's left edge and three in from its right,
            // where the gradient should be nearly pure blue and red.
            AssertNear(Color.Blue, bitmap.GetPixel(bar.Left + 1, middle));
            AssertNear(Color.Red, bitmap.GetPixel(bar.Right - 3, middle));

            Rectangle strip = painter.controlArea;
            Assert.Equal(strip.Left, painter.bins[0].Area.Left);
            // The first marker's left edge meets the strip's left edge and the last marker's right
            // edge meets its right. The 40 stop is centred at 40% of the width, so a 600-pixel
            // strip puts its centre 240 pixels in, to three decimal places.
            Assert.Equal(strip.Left + strip.Width * 0.4f, painter.bins[1].Area.Left + painter.bins[1].Area.Width / 2, 3);
            Assert.Equal(strip.Right, painter.bins[2].Area.Right);
            foreach (BinData bin in painter.bins)
            {
                // The point at each marker's centre, three pixels above its bottom, must be
                // exactly the stop colour, so markers are filled solid.
                Point inside = new Point((int)(bin.Area.Left + bin.Area.Width / 2), (int)(bin.Area.Bottom - 3));
                Assert.Equal(bin.BinColor.ToArgb(), bitmap.GetPixel(inside.X, inside.Y).ToArgb());
            }
        }

        [Fact]
        public void LabelsShowPercentsOrTheCustomRange()
        {
            LutPainter painter = Blue40LimeRed();
            // Labels are compared through PNG bytes: percent labels, range 0..20 and range 10..30
            // must each give different images. After SetDefaultRange, painting must give
            // byte-identical percent output again.
            byte[] percent = Png(Paint(painter));
            painter.SetCustomRange(0, 20);
            byte[] fromZero = Png(Paint(painter));
            painter.SetCustomRange(10, 30);
            byte[] fromTen = Png(Paint(painter));
            painter.SetDefaultRange();

            Assert.NotEqual(percent, fromZero);
            Assert.NotEqual(fromZero, fromTen);
            Assert.Equal(percent, Png(Paint(painter)));
        }

        [Fact]
        public void CanPaintNeedsGraphicsAndRoomForTheBarMarkersAndLabels()
        {
            LutPainter painter = Blue40LimeRed();
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // A null Graphics, a width of 50 and heights of 30 or 40 are refused, while 51 by
                // 100 is accepted. With these stops and font, the width limit therefore lies
                // between 50 and 51 and the height limit above 40.
                Assert.False(painter.CanPaint(null, new Rectangle(0, 0, 100, 100)));
                Assert.False(painter.CanPaint(g, new Rectangle(0, 0, 50, 100)));
                Assert.False(painter.CanPaint(g, new Rectangle(0, 0, 100, 30)));
                Assert.False(painter.CanPaint(g, new Rectangle(0, 0, 100, 40)));
                Assert.True(painter.CanPaint(g, new Rectangle(0, 0, 51, 100)));
            }
        }
    }
}
