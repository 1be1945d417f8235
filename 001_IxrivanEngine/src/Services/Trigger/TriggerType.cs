/*
 * Whether a trigger is OneTime or Continuous.
 */
namespace Ixrivan.Engine.Services.Trigger
{
    public enum TriggerType
    {
        OneTime,
        Continuous,
    }
}
