/*
 * Locale names for localization, with auto as the zero value.
 */
namespace Ixrivan.Engine.Services.Localization
{
    public enum Locale
    {
        auto,
        en,
        fr,
        ptBR,
        zhHans,
        zhHant,
        de,
        it,
        pl,
        pt,
        ru,
        es,
        ko,
        esCO,
        ja,
    }
}
