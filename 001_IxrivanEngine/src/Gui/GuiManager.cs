namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Settings the GUI's windows share.
    /// </summary>
    public static class GuiManager
    {
        /// <summary>
        /// Bitmap font of texts whose window names no other.
        /// </summary>
        public const string DEFAULT_FONT = "font_sailec23";
    }
}
