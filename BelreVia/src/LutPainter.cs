/*
 * Paints a lookup-table editor: a horizontal colour gradient built from the stops in bins, and
 * below it a strip with tick lines, one marker per stop and a value label under each marker.
 * PaintTo, and CanPaint once its size checks pass, call CalculateAreas. That call sizes the
 * gradient rectangle pntArea and the marker strip controlArea, then stores each stop's marker
 * bounds in its Area for DrawBins and DrawBinText to read. Stop positions are percentages, used
 * both as gradient blend positions and as fractions of the strip width. SetCustomRange changes
 * only how labels are printed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BelreVia
{
    public class LutPainter
    {
        /// <summary>
        /// Read in list order: index 0 is drawn at the left end and the last index at the right
        /// end, whatever their BinRange values.
        /// </summary>
        public LutEntries bins = new LutEntries();
        public Rectangle controlArea = Rectangle.Empty;
        public Rectangle pntArea = Rectangle.Empty;
        /// <summary>
        /// Used only to size markers: the strip width divided by this, capped at 5 pixels.
        /// </summary>
        public readonly int MAX_BINS = 100;
        public readonly int MAX_DIVISIONS = 50;

        /// <summary>
        /// Must be assigned before CanPaint or PaintTo, since both measure text with it.
        /// </summary>
        public Font Font;
        public bool drawBinLineMarks = true;
        public bool sizeChanged = true;
        bool drawTextBounds = false;

        bool customRangeIsUsed = false;
        float customValueMin;
        float customValueMax;

        public LutPainter()
        {
        }

        private Color[] GetGradientColours()
        {
            Color[] colors = new Color[bins.Count];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = bins[i].BinColor;
            }
            return colors;
        }

        /// <summary>
        /// Returns one position per colour so ColorBlend gets arrays of equal length.
        /// </summary>
        private float[] GetPositions(Rectangle rect, int pos)
        {
            float[] p = new float[pos];
            float w = rect.Width / pos;
            
            // Position 0 stays 0; each later entry is that stop's percent over 100, so 25 gives
            // 0.25.
            for(int i = 1; i < pos; i++)
            {                
                p[i] = bins[i].BinRange / 100.0f;
            }
          
            return p;
        }

        private int CalculateMinControlHeight(Graphics g, Rectangle r)
        {
            //measure text
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;

            string label = "100";
            int maxCharWidth = 100;
            // Height of a three-digit sample label, rounded to the nearest pixel; a label 13.6
            // high gives 14.
            int textHeight = (int)(g.MeasureString(label, Font, maxCharWidth, format).Height + 0.5f);

            // The 5 is a gap and the 15 matches markers_rect_height in CalculateBinAreas, so the
            // example above needs 34.
            int totalHeight = textHeight + 5 + 15;
            format.Dispose();
            format = null;

            return totalHeight;
        }

        private void CalculateAreas(Graphics g, ref Rectangle r)
        {
            int controlHeight = CalculateMinControlHeight(g, r);
            // Keeps at least 20 pixels for the gradient: with controlHeight 34, a 40-pixel
            // rectangle grows to 54. CanPaint detects too small a size by this change.
            if (r.Height < controlHeight + 20)
            {
                r.Height = controlHeight + 20;
            }
            // With r = (0,0,300,60) and controlHeight 34, pntArea is (2,2,280,26) and controlArea
            // starts at 32 with height 32.
            pntArea = new Rectangle(r.Left + 2, r.Top + 2, r.Width - 20, r.Height - controlHeight);
            controlArea = pntArea;
            controlArea.Y = pntArea.Bottom + 4;
            controlArea.Height = r.Height - pntArea.Bottom;
            CalculateBinAreas();
        }

        private void CalculateBinAreas()
        {
            Rectangle ctrlArea = controlArea;
            // At strip width 280 a marker is 2.8 pixels wide and one percent spans 2.8 pixels.
            float marker_width = Math.Min((float)ctrlArea.Width / MAX_BINS, 5.0f);
            float pixels_in_one_percent = (float)ctrlArea.Width / 100.0f;
            float markers_rect_height = 15.0f;

            for (int i = 0; i < bins.Count; i++)
            {
                RectangleF area = new RectangleF();

                //Overide other positions for left and right most bins
                if (i == 0) // Left most bin
                {
                    area = new RectangleF(ctrlArea.X, ctrlArea.Y, marker_width, markers_rect_height);
                }
                else if (i == bins.Count - 1) // Right most bin
                {
                    // Flush with the right edge; at width 500 that is Left + 495.
                    area = new RectangleF(ctrlArea.Right - marker_width, ctrlArea.Y, marker_width, markers_rect_height);
                }
                else
                {
                    // Interior markers are centred on their percent: 50 at width 280 gives 140 -
                    // 1.4 = 138.6 pixels from the strip's left.
                    float markerX = bins[i].BinRange * pixels_in_one_percent;
                    markerX -= marker_width / 2;
                    area = new RectangleF(ctrlArea.X + markerX, ctrlArea.Y, marker_width, markers_rect_height);
                }

                bins[i].Area = area;
            }
        }  

        private GraphicsPath GetShapeForBin(int index, RectangleF area)
        {
            GraphicsPath path = new GraphicsPath();

            // Interior stops get a five-sided marker pointing up to the top centre, with shoulders
            // at half height; the end stops stay plain rectangles.
            if (index > 0 && index < bins.Count - 1)
            {
                PointF extra = new PointF();
                extra.X = area.X + area.Width * 0.5f;
                extra.Y = area.Y;

                float h = area.Height * 0.5f;
                PointF[] pnts = new PointF[6];
                pnts[0] = new PointF(area.X, area.Y + h);
                pnts[1] = extra;
                pnts[2] = new PointF(area.Right, area.Y + h);
                pnts[3] = new PointF(area.Right, area.Bottom);
                pnts[4] = new PointF(area.X, area.Bottom);
                pnts[5] = pnts[0];
                path.AddPolygon(pnts);
            }
            else
            {
                path.AddRectangle(area);
            }

            return path;
        }

        private void DrawBins(Rectangle area, Graphics g)
        {
            //Draw bins and texts
            RectangleF prevTextArea = RectangleF.Empty;
            for (int i = 0; i < bins.Count; i++)
            {
                RectangleF bArea = bins[i].Area;
                // The path is created here and disposed once it has been filled and outlined.
                GraphicsPath path = GetShapeForBin(i, bArea);

                SolidBrush brush = new SolidBrush(bins[i].BinColor);
                g.FillPath(brush, path);
                if (bins[i].IsSelected)
                {
                    using (Pen p = new Pen(Color.Black))
                    {
                        p.DashStyle = DashStyle.Dot;
                        p.Width = 2.0f;
                        g.DrawPath(p, path);
                    }
                }
                else
                {
                    g.DrawPath(Pens.Black, path);
                }
                brush.Dispose();
                path.Dispose();

                // Passes the previous label's bounds so crowded labels are skipped; the bounds
                // come back whether or not the label was drawn.
                prevTextArea = DrawBinText(g, bins[i], RectangleF.Empty, prevTextArea);
            }
        }

        private void DrawBinLines(Graphics g, Rectangle binArea)
        {                      
            // Draws MAX_DIVISIONS lines, w apart and starting at the left edge, so none falls on
            // the right edge. PaintTo calls this before DrawBins so the markers cover the lines.
            if (drawBinLineMarks == true)
            {
                float w = (float)binArea.Width / MAX_DIVISIONS;
                for (int i = 0; i < MAX_DIVISIONS; i++)
                {
                    float x = binArea.Left + i * w;                    
                    g.DrawLine(Pens.Black, x, binArea.Top, x, binArea.Bottom);                    
                }
            }
        }

        private RectangleF DrawBinText(Graphics g, BinData bin, RectangleF area, RectangleF prevArea)
        {
            //Bin value                       
            RectangleF rect = RectangleF.Empty; 
            
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;

            // The label hangs below the marker's bottom-left corner, 2 pixels further left.
            PointF pnt = new PointF(bin.Area.Left, bin.Area.Bottom);
            pnt.X -= 2;

            string text;

            if (customRangeIsUsed == false)
            {
                // One optional decimal: 25 prints "25" and 12.34 prints "12.3".
                text = string.Format("{0:0.#}", bin.BinRange);
            }
            else
            {
                // The percentage is mapped into the range; 50% with min 10 and max 30 gives 10 +
                // 50 * 20 / 100 = 20.00.
                double val = customValueMin + bin.BinRange * (customValueMax - customValueMin) / 100.0;
                text = string.Format("{0:0.00}", val);
            }

            SizeF size = g.MeasureString(text, Font, pnt, format);

            rect = new RectangleF(pnt, size);
            RectangleF r = rect;
            // The overlap test uses the label shifted 4 pixels right, so a label may overlap the
            // previous one by up to 4 pixels and still be drawn.
            r.Offset(4, 0);

          
            if (prevArea.IsEmpty)
            {                
                g.DrawString(text, Font, Brushes.Black, pnt, format);
            }
            else
            {                
                if (!prevArea.IntersectsWith(r))
                {                    
                    g.DrawString(text, Font, Brushes.Black, pnt, format);
                }
            }

            // Outlines the measured label box in red.
            if (drawTextBounds)
            {
                g.DrawRectangle(Pens.Red, rect.Left, rect.Top, rect.Width, rect.Height);
            }

            format.Dispose();
            format = null;

            return rect;
        }

        // Customization 
        public bool CanPaint(Graphics g, Rectangle r)
        {
            // Rejects a null Graphics and rectangles not wider than 50 or taller than 30. The
            // layout that follows still updates pntArea, controlArea and the marker areas.
            bool canPaint = ((g != null) && (!r.IsEmpty) && (r.Width > 50) && (r.Height > 30));
            if (canPaint)
            {
                Rectangle org = r;
                // CalculateAreas enlarges r when it is too short for the labels, markers and bar.
                CalculateAreas(g, ref r);
                // False when the layout had to grow the height.
                canPaint = (org == r);
            }
            return canPaint;
        }

        public bool PaintTo(Graphics g, Rectangle r)
        {
            // Layout must come first: the gradient, tick lines and markers all read the areas set
            // here.
            CalculateAreas(g, ref r);

            // The bar fills pntArea, shrunk by one pixel so the DrawRectangle outline's right and
            // bottom edges fall inside it.
            r = pntArea;
            r.Height--;
            r.Width--;

            LinearGradientMode gm = LinearGradientMode.Horizontal;
            ColorBlend cb = new ColorBlend();
            cb.Colors = GetGradientColours();
            cb.Positions = GetPositions(pntArea, cb.Colors.Length);

            // The White and Black end colours are replaced by InterpolationColors on the next
            // line.
            LinearGradientBrush brGrad = new LinearGradientBrush(r, Color.White, Color.Black, gm);
            brGrad.InterpolationColors = cb;

            g.FillRectangle(brGrad, r);
            brGrad.Dispose();
            g.DrawRectangle(Pens.Black, r);

            DrawBinLines(g, controlArea);
            DrawBins(controlArea, g);
            // Returns true in every case.
            return true;
        }

        /// <summary>
        /// v1 is printed for 0 percent and v2 for 100 percent; the gradient and marker positions do
        /// not change.
        /// </summary>
        public void SetCustomRange(float v1, float v2)
        {
            customRangeIsUsed = true;
            customValueMin = v1;
            customValueMax = v2;
        }

        public void SetDefaultRange()
        {
            // Labels go back to percent; the stored min and max are kept.
            customRangeIsUsed = false;
        }
    }
}
