namespace Ixrivan.Engine.Gui.Element.Interfaces
{
	/// <summary>
	/// A menu that lives inside another menu, such as a scroll window among a menu's items; key
	/// and gamepad navigation enter it from the outer menu.
	/// </summary>
	public interface INestedGuiMenu : IGuiMenuBase
	{
	}
}
