/*
 * Checks the static GetText lookup once a LocalizationService has been constructed: a missing key
 * comes back unchanged, and a locale without texts keeps its Locale value while texts come in
 * English.
 */
using Ixrivan.Engine.Services.Localization;
using Xunit;

namespace ParkingMania.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void MissingKeyIsReturnedAsItIs()
        {
            new LocalizationService();

            Assert.Equal("no_such_key", LocalizationService.GetText("no_such_key"));
        }

        [Fact]
        public void LocaleWithoutTextsFallsBackToEnglish()
        {
            var service = new LocalizationService();

            service.Locale = Locale.ja;

            Assert.Equal(Locale.ja, service.Locale);
            Assert.Equal("Back", LocalizationService.GetText("back"));
        }
    }
}
