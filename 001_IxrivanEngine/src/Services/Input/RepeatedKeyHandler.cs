namespace Ixrivan.Engine.Services.Input
{
    internal class RepeatedKeyHandler : KeyHandler
    {
        /// <summary>
        /// Callback run for repeated key presses.
        /// </summary>
        private readonly KeyHandler.RepeatedKeyHandlerDelegate _repeatedAction;
    }
}
