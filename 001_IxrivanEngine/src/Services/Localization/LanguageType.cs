/*
 * Splits languages into European and Asian groups.
 */
namespace Ixrivan.Engine.Services.Localization
{
    public enum LanguageType
    {
        European,
        Asian,
    }
}
