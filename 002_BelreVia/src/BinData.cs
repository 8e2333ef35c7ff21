namespace BelreVia
{
    /// <summary>
    /// Signature for handlers reporting the colour under the mouse pointer.
    /// </summary>
    public delegate void ColorUnderMouseEventHandler(object sender, ColorEventArgs args);
}
