namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Contains memebers needed in classes representing presents that should be able to respond to back button pressing event.
    /// </summary>
    public interface IBackKeyHandler
    {
        /// <summary>
        /// Returns whether the back key press was handled.
        /// </summary>
        bool OnBackKeyPressed();
    }

    /// <summary>
    /// Represents any class that contains Menu and can receive this.
    /// </summary>
    public interface IGuiMenuBase
    {
        /// <summary>
        /// Gets an instance of the GuiPresent
        /// </summary>
        Window GuiMenuItem { get; }
    }
}
