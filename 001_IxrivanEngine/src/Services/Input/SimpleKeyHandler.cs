namespace Ixrivan.Engine.Services.Input
{
    internal class SimpleKeyHandler : KeyHandler
    {
        /// <summary>
        /// Callback for a single key press.
        /// </summary>
        private readonly KeyHandler.SimpleKeyHandlerDelegate _simpleAction;
        private bool _willConsumeFutureRepeats;
    }
}
