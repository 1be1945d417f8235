/*
 * An action that a trigger runs through Do.
 */
namespace Ixrivan.Engine.Services.Trigger
{
    public interface ITriggerAction
    {
        void Do();
    }
}
