using Ixrivan.Engine.Services.Localization;
using Xunit;

namespace ParkingMania.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void TextOfAKeyFollowsTheCurrentLocale()
        {
            var service = new LocalizationService();
            var version = LocalizationService.Version;
            Assert.Equal("Back", LocalizationService.GetText("back"));

            service.Locale = Locale.fr;

            Assert.Equal(version + 1, LocalizationService.Version);
            Assert.Equal("Retour", LocalizationService.GetText("back"));
        }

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
