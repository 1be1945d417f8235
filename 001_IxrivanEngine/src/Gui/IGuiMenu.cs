namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Contains memebers needed in classes representing menus used in application.
    /// </summary>
    public interface IGuiMenu : IGuiMenuBase, IBackKeyHandler
    {
        /// <summary>
        /// Gets the list of lists where each list contains Gui items that should be updated and drawn.
        /// </summary>
        Window[][] GuiMenuItems { get; }
    }
}
