/*
 * Tells KeyTime whether its Percent or its Time field holds the key.
 */
namespace Ixrivan.Engine.Animation
{
    public enum KeyTimeType
    {
        Percent,
        Time,
    }
}
