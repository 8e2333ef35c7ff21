using System;
using System.Collections.Generic;
using System.Drawing;

namespace BelreVia
{
    /// <summary>
    /// One stop of the lookup table: its colour and its position in percent, 0 to 100.
    /// </summary>
    public class BinData
    {
        public Color BinColor { get; set; }
        public float BinRange { get; set; }
        /// <summary>
        /// Marker bounds, set by LutPainter when it lays out the table.
        /// </summary>
        public RectangleF Area { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// The stops of the lookup table, in order.
    /// </summary>
    public class LutEntries : List<BinData>
    {
    }

    /// <summary>
    /// Carries the colour under the mouse pointer.
    /// </summary>
    public class ColorEventArgs : EventArgs
    {
        public Color Color { get; set; }
    }

    /// <summary>
    /// Signature for handlers reporting the colour under the mouse pointer.
    /// </summary>
    public delegate void ColorUnderMouseEventHandler(object sender, ColorEventArgs args);
}
