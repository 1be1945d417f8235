/*
 * TempSaveFolderTest starts the test host, makes a uniquely named temporary folder and points the
 * SaveGameService singleton at it, then in Dispose, which xUnit calls after each test, restores
 * the user's folder and deletes the temporary one. SaveGameTests run PMApplication.Init and
 * PMApplication.Save against that folder, calling Init again to reload, so every check after a
 * second Init reads only what the file held. They cover a round trip of every saved item, the
 * CryptStream encoding of the save file, the plain JSON side file, missing or damaged saves,
 * legacy binary saves by version tag, items of the wrong type and the defaults collector.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using ParkingMania;
using ParkingMania.Services.Crypt;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Points the save at a folder of the test's own while it runs, with the host that the
    /// program's start (PMApplication.Init) creates the platform services in.
    /// </summary>
    public abstract class TempSaveFolderTest : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets a folder
        /// of its own.
        /// </summary>
        protected readonly string _folder = Path.Combine(Path.GetTempPath(), "pm-save-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the user's folder
        /// before it is redirected.
        /// </summary>
        readonly string _userFolder = SaveGameService.Instance.Folder;

        protected TempSaveFolderTest()
        {
            // The host is started first, as PMApplication.Init creates the platform services in
            // it.
            TestGame.StartHost();
            Directory.CreateDirectory(_folder);
            SaveGameService.Instance.Folder = _folder;
        }

        public virtual void Dispose()
        {
            SaveGameService.Instance.Folder = _userFolder;
            // Recursive delete removes every file the test wrote.
            Directory.Delete(_folder, true);
        }

        protected string SaveFile { get { return Path.Combine(_folder, SaveGameJsonSaver.FILENAME); } }
    }

    /// <summary>
    /// The save through SaveGameService and PMApplication, as the start code runs it, into a
    /// folder of the test's own.
    /// </summary>
    public class SaveGameTests : TempSaveFolderTest
    {

        [Fact]
        public void EverySaveableComesBackFromTheSaveFile()
        {
            // The first Init on an empty folder finds no save and starts a new one.
            PMApplication.Init();
            Assert.True(SaveGameService.Instance.IsNewSave);
            var prefs = PMApplication.Preferences;
            prefs.MusicEnabled = false;
            prefs.IsFirstLaunch = false;
            prefs.ControlType = ControlsType.Accelerometer;
            prefs.ThrottleType = ThrottleType.Drag;
            prefs.Locale = Ixrivan.Engine.Services.Localization.Locale.fr;
            PMApplication.StoreData.GoldenCarBought = true;
            PMApplication.StoreData.CoinsMultiplier = 2;
            PMApplication.StoreData.LivesBought = 1;
            PMApplication.LevelsData.AddOneLevel(new LevelData(3, 4, true, true));
            PMApplication.LevelsData.AddOneLevel(new LevelData(60, 2, false, true));
            PMApplication.GameStats.TotalDistanceDriven = 1234.5678;
            PMApplication.GameStats.LevelsPlayed = 7;
            PMApplication.GameStats.MatchmakingString = "mm";
            // The coins are set just before the purchase so BuyCar succeeds.
            PMApplication.StoreData.Coins = 2500;
            Assert.True(GCS.CarService.BuyCar(GCS.CarService.GetCarById("jeep")));
            GCS.CarService.SetCurrentCarById("jeep");
            GCS.AchievementService.UnlockAchievementById("hard_level");
            GCS.AchievementService.IncreaseRewardAchCount(RewardType.Ticket, 3);
            GCS.LevelOfTheDayService.Finish(0);
            // Remembered so the reload can be shown to keep the same level of the day.
            int levelOfTheDay = GCS.LevelOfTheDayService.CurrentLevelOfTheDay;
            GCS.SignInRewardsService.GiveReward(GCS.SignInRewardsService.CurrentReward);
            var coins = new DailyTasksVisitorCoinsCollected();
            coins.Setup(1);
            GCS.DailyTasksService.Visit(coins);
            // Tasks are flattened to "type/count/progress/reward type and amount" strings, because
            // the reload creates new task objects that can only be compared by value.
            var tasks = GCS.DailyTasksService.Tasks.Select(t => t.Type + "/" + t.NumToComplete + "/" + t.Progress + "/" + t.Reward.Type + t.Reward.Amount).ToList();
            GCS.StickerBookService.BigStickers[3].Stickers[1].IsOpened = true;
            GCS.CarService.BoosterService.AddBoosters(BoosterType.Truck, 2);
            GCS.LevelPackService.UnlockPackByProductId(ProductId.LevelPack2);
            GCS.ObjectiveService.AddProgress(ObjectiveType.CupWins, 2);
            // Tickets and coins are read after every grant above, as achievements, the sign-in
            // reward and the daily task may have changed them.
            int tickets = PMApplication.StoreData.Tickets;
            int bank = PMApplication.StoreData.Coins;
            PMApplication.Save("test");

            // Reloads everything from the file just written.
            PMApplication.Init();

            Assert.False(SaveGameService.Instance.IsNewSave);
            prefs = PMApplication.Preferences;
            Assert.False(prefs.MusicEnabled);
            Assert.False(prefs.IsFirstLaunch);
            // Never set before saving, so it comes back as its default.
            Assert.True(prefs.IsFirstTimeLottery);
            Assert.Equal(ControlsType.Accelerometer, prefs.ControlType);
            Assert.Equal(ThrottleType.Drag, prefs.ThrottleType);
            Assert.Equal(Ixrivan.Engine.Services.Localization.Locale.fr, prefs.Locale);
            Assert.True(PMApplication.StoreData.GoldenCarBought);
            Assert.False(PMApplication.StoreData.RemoveAdsBought);
            Assert.Equal(2, PMApplication.StoreData.CoinsMultiplier);
            // With one life bought, the next life is priced at the configured LIFE_2_COST.
            Assert.Equal(PMApplication.StoreData.NextLifeCost, Services.GameConfigParam.GetInt("LIFE_2_COST").internalVal);
            var level = PMApplication.LevelsData[3];
            Assert.Equal(4, level.Stars);
            Assert.True(level.IsMedal);
            Assert.True(level.IsCompleted);
            // Levels 3 and 60 are the only completed ones, so the highest is 60 and the count is
            // 2.
            Assert.Equal(60, PMApplication.LevelsData.HighestCompletedLevelNumber);
            Assert.Equal(2, PMApplication.LevelsData.CompletedLevelsNumber);
            Assert.Equal(1234.5678, PMApplication.GameStats.TotalDistanceDriven);
            Assert.Equal(7, PMApplication.GameStats.LevelsPlayed);
            Assert.Equal("mm", PMApplication.GameStats.MatchmakingString);
            Assert.Equal(bank, PMApplication.StoreData.Coins);
            Assert.Equal(tickets, PMApplication.StoreData.Tickets);
            // The reloaded bank is checked against 500 plus the reward coins counted in the stats.
            Assert.Equal(PMApplication.StoreData.Coins, 500 + PMApplication.GameStats.TotalRewardCoinsCollected);
            Assert.False(GCS.CarService.GetCarById("jeep").Locked);
            Assert.True(GCS.CarService.GetCarById("sport").Locked);
            Assert.Equal("jeep", GCS.CarService.CurrentCar.Id);
            Assert.True(GCS.AchievementService.Achievements.Single(a => a.Id == "hard_level").IsUnlocked);
            Assert.Equal(1, GCS.AchievementService.AchievementsUnlockedNum);
            Assert.Equal(3, GCS.AchievementService.GetRewardCount(RewardType.Ticket));
            Assert.True(GCS.LevelOfTheDayService.IsFinished);
            Assert.Equal(1, GCS.LevelOfTheDayService.LevelsFinishedNum);
            Assert.Equal(levelOfTheDay, GCS.LevelOfTheDayService.CurrentLevelOfTheDay);
            Assert.Equal(1, GCS.SignInRewardsService.GivenRewardsNum);
            Assert.True(GCS.SignInRewardsService.IsTodayRewardGiven);
            Assert.Equal(tasks, GCS.DailyTasksService.Tasks.Select(t => t.Type + "/" + t.NumToComplete + "/" + t.Progress + "/" + t.Reward.Type + t.Reward.Amount).ToList());
            // Exactly one sticker is opened across every book page, the one set before saving.
            Assert.Equal(1, GCS.StickerBookService.BigStickers.SelectMany(b => b.Stickers).Count(p => p.IsOpened));
            Assert.True(GCS.StickerBookService.BigStickers[3].Stickers[1].IsOpened);
            Assert.Equal(2, GCS.CarService.BoosterService.GetCount(BoosterType.Truck));
            // Unlocking LevelPack2 makes the pack numbered 36 available while pack 31 stays
            // locked.
            Assert.Equal((int)LevelPackAvailableType.Available, GCS.LevelPackService.GetPackByNum(36).AvailableType);
            Assert.Equal((int)LevelPackAvailableType.Locked, GCS.LevelPackService.GetPackByNum(31).AvailableType);
            Assert.Equal(2, GCS.ObjectiveService.GetProgress(ObjectiveType.CupWins));
        }

        [Fact]
        public void TheXorStreamHidesTheTextAndReadsItBackInAnyChunks()
        {
            byte[] plain = Encoding.UTF8.GetBytes("{\"data\":{\"MusicEnabled\":false,\"Stars\":5}}");
            var file = new MemoryStream();
            var crypt = new CryptStream(file, CryptMode.Crypt, SaveGameJsonSaver.XOR_KEY);
            // Written in two pieces, 5 bytes and the rest, to show a chunk boundary does not
            // change the output.
            crypt.Write(plain.ToArray(), 0, 5);
            crypt.Write(plain.ToArray(), 5, plain.Length - 5);
            byte[] written = file.ToArray();
            // Output is as long as the input, so the encoding adds no header or padding.
            Assert.Equal(plain.Length, written.Length);
            Assert.DoesNotContain("MusicEnabled", Encoding.UTF8.GetString(written));

            file.Position = 0;
            var read = new byte[plain.Length];
            var decrypt = new CryptStream(file, CryptMode.Decrypt, SaveGameJsonSaver.XOR_KEY);
            // Read back in chunks of 3 and then up to 7 bytes; Math.Min keeps the last request
            // inside the buffer.
            int n = decrypt.Read(read, 0, 3);
            while (n < read.Length)
                n += decrypt.Read(read, n, Math.Min(7, read.Length - n));
            Assert.Equal(plain, read);

            // The real save file must not hold item names in clear text either.
            PMApplication.Init();
            PMApplication.Save("test");
            string onDisk = Encoding.UTF8.GetString(File.ReadAllBytes(SaveFile));
            Assert.DoesNotContain("MusicEnabled", onDisk);
            Assert.DoesNotContain("TotalDistanceDriven", onDisk);
        }

        [Fact]
        public void ThePlainJsonSwitchesWriteAndReadDataJson()
        {
            PMApplication.Init();
            var saver = (SaveGameJsonSaver)SaveGameSavers.Default;
            // Plain JSON is off by default, so only the encoded save is written.
            Assert.False(saver.IsSavingPlainJson);
            PMApplication.Save("test");
            string jsonFile = Path.Combine(_folder, SaveGameJsonSaver.JSON_FILENAME);
            Assert.False(File.Exists(jsonFile));

            // Once switched on, the next save also writes the data.json file beside the encoded
            // one.
            saver.IsSavingPlainJson = true;
            PMApplication.Preferences.SoundsEnabled = false;
            PMApplication.Save("test");
            var json = JObject.Parse(File.ReadAllText(jsonFile));
            Assert.False((bool)json["data"]["SoundsEnabled"]);

            // Only the plain file is edited, so a plain JSON loader reads true while the default
            // loader still reads false from the encoded file, which shows the two files are
            // separate.
            json["data"]["SoundsEnabled"] = true;
            File.WriteAllText(jsonFile, json.ToString());
            var loader = new SaveGameJsonLoader250(SaveFile) { IsLoadingPlainJson = true };
            Assert.True(loader.LoadFromStorage());
            var prefs = new GamePreferences();
            prefs.OnLoad(loader);
            Assert.True(prefs.SoundsEnabled);

            var cryptedLoader = new SaveGameJsonLoader250(SaveFile);
            Assert.True(cryptedLoader.LoadFromStorage());
            prefs.OnLoad(cryptedLoader);
            Assert.False(prefs.SoundsEnabled);
        }

        [Fact]
        public void AMissingOrDamagedSaveGivesTheDefaults()
        {
            PMApplication.Init();
            Assert.True(SaveGameService.Instance.IsNewSave);
            Assert.True(PMApplication.Preferences.MusicEnabled);
            Assert.Equal(ControlsType.RotatingWheel, PMApplication.Preferences.ControlType);

            PMApplication.Preferences.MusicEnabled = false;
            PMApplication.Save("test");
            byte[] bytes = File.ReadAllBytes(SaveFile);
            // Truncating the file to half its bytes makes the next Init treat it as a new save
            // with default values.
            File.WriteAllBytes(SaveFile, bytes.Take(bytes.Length / 2).ToArray());

            PMApplication.Init();
            Assert.True(SaveGameService.Instance.IsNewSave);
            Assert.True(PMApplication.Preferences.MusicEnabled);
            Assert.False(PMApplication.LevelsData[1].IsCompleted);
        }

        /// <summary>
        /// Writes the binary layout of the tag: per level the stars, the money from vm03 on, the
        /// passed and medal flags; then the stats, beep, purchases (a third pack flag only in v197)
        /// and ads (a rare interval from vm04 on).
        /// </summary>
        [Theory]
        [InlineData("vm01", 1)]
        [InlineData("vm03", 3)]
        [InlineData("vm04", 4)]
        [InlineData("v197", 7)]
        public void ALegacyBinarySaveOfEachVersionIsRead(string tag, int reader)
        {
            // Forty-five levels are written in each version's layout.
            int levelsNum = 45;
            using (var writer = new BinaryWriter(File.Create(Path.Combine(_folder, PMApplication.LEGACY_FILENAME))))
            {
                writer.Write(tag);
                for (int i = 0; i < levelsNum; i++)
                {
                    // The first ten levels get three stars and the passed flag, and index 4 (level
                    // 5) gets the medal.
                    writer.Write((uint)(i < 10 ? 3 : 0));
                    // The per-level money field exists only from vm03 on (reader 3 and up).
                    if (reader >= 3)
                        writer.Write((uint)7);
                    writer.Write(i < 10);
                    writer.Write(i == 4);
                }
                // Stats in order: coins collected, trailers parked, static car collisions.
                writer.Write((uint)321);
                writer.Write((uint)5);
                writer.Write((uint)9);
                writer.Write(true);
                writer.Write(true);
                writer.Write((uint)2);
                // The two pack flags, true then false, match pack 31 available and pack 36 locked
                // below; the third flag, written only for v197, governs pack 41.
                writer.Write(true);
                writer.Write(false);
                if (reader == 7)
                    writer.Write(true);
                writer.Write(true);
                writer.Write(3);
                writer.Write((uint)100);
                if (reader >= 4)
                    writer.Write(10);
            }

            // Init finds the legacy file in the save folder and reads it using the version tag.
            PMApplication.Init();

            Assert.Equal(10, PMApplication.LevelsData.CompletedLevelsNumber);
            // LevelsData is indexed by level number, so written index 4 is level 5 and index 10 is
            // level 11.
            Assert.Equal(3, PMApplication.LevelsData[5].Stars);
            Assert.True(PMApplication.LevelsData[5].IsMedal);
            Assert.False(PMApplication.LevelsData[4].IsMedal);
            Assert.Equal(0, PMApplication.LevelsData[11].Stars);
            Assert.Equal(321, PMApplication.GameStats.CoinsCollected);
            Assert.Equal(5, PMApplication.GameStats.TrailersParked);
            Assert.Equal(9, PMApplication.GameStats.StaticCarCollisions);
            Assert.True(PMApplication.StoreData.GoldenCarBought);
            Assert.True(GCS.CarService.GetCarById("golden").IsUnlocked);
            Assert.Equal(2, PMApplication.StoreData.Lives);
            Assert.True(PMApplication.StoreData.RemoveAdsBought);
            Assert.Equal((int)LevelPackAvailableType.Available, GCS.LevelPackService.GetPackByNum(31).AvailableType);
            Assert.Equal((int)LevelPackAvailableType.Locked, GCS.LevelPackService.GetPackByNum(36).AvailableType);
            Assert.Equal(reader == 7, GCS.LevelPackService.GetPackByNum(41).AvailableType == (int)LevelPackAvailableType.Available);

            // Saved as JSON, then reloaded without the legacy file, to show the converted data now
            // comes from the new save.
            PMApplication.Save("test");
            File.Delete(Path.Combine(_folder, PMApplication.LEGACY_FILENAME));
            PMApplication.Init();
            Assert.Equal(10, PMApplication.LevelsData.CompletedLevelsNumber);
        }

        /// <summary>
        /// Two runs of the program's own entry point: a preference changed in the first is there in
        /// the second, saved when the game exits, and each run counts as a session.
        /// </summary>
        [Fact]
        public void APreferenceChangedInOneRunIsThereInTheNext()
        {
            // Each run goes through the program's own entry point, so the preference set in the
            // first is saved on exit and read back in the second.
            RunningGame.Run(() => PMApplication.Preferences.VibrationEnabled = false, () => true);
            bool vibration = true;
            int sessions = 0;
            RunningGame.Run(() => { vibration = PMApplication.Preferences.VibrationEnabled; sessions = PMApplication.GameStats.SessionsNum; }, () => true);
            Assert.False(vibration);
            // Each run counts one session in a fresh folder, which makes two.
            Assert.Equal(2, sessions);
        }

        /// <summary>
        /// An item of another type than its own gives its default and counts as not loaded; the
        /// other items load.
        /// </summary>
        [Fact]
        public void AnItemOfTheWrongTypeGivesItsDefault()
        {
            // MusicEnabled, TotalDistanceDriven and Level1 hold strings where other types are
            // expected; only SoundsEnabled holds a value of the right type.
            byte[] plain = Encoding.UTF8.GetBytes("{\"data\":{\"MusicEnabled\":\"abc\",\"SoundsEnabled\":false,\"TotalDistanceDriven\":\"far\",\"Level1\":\"abc\"}}");
            using (var file = File.Create(SaveFile))
                new CryptStream(file, CryptMode.Crypt, SaveGameJsonSaver.XOR_KEY).Write(plain, 0, plain.Length);

            PMApplication.Init();

            // Badly typed items do not make the file count as a new save.
            Assert.False(SaveGameService.Instance.IsNewSave);
            Assert.True(PMApplication.Preferences.MusicEnabled);
            Assert.False(PMApplication.Preferences.SoundsEnabled);
            Assert.Equal(0, PMApplication.GameStats.TotalDistanceDriven);
            Assert.False(PMApplication.LevelsData[1].IsCompleted);
            bool music;
            // LoadItem reports failure and gives the default passed to it (false), not the game's
            // default of true.
            Assert.False(SaveGameLoaders.Default.LoadItem("MusicEnabled", out music, false));
            Assert.False(music);
        }

        /// <summary>
        /// The defaults collector mirrors the subtrees it is led through, an array element's too,
        /// and comes back out of each to the node it entered it from.
        /// </summary>
        [Fact]
        public void TheDefaultsCollectorComesBackOutOfEachSubtree()
        {
            // The collector records each loaded default into the JSON tree held in Defaults.
            var collector = new SaveGameDefaultsCollector(new SaveGameDefaultLoader());
            var root = collector.Defaults;
            collector.EnterSubtree("Level1");
            collector.Load("Stars", 3);
            collector.LeaveSubtree();
            // Entering with an index also records that index under ARRAY_ELEMENT in the subtree.
            collector.EnterSubtree("Car0", 0);
            collector.Load("Unlocked", true);
            collector.LeaveSubtree();
            collector.Load("Coins", 500);

            // After each LeaveSubtree, Defaults is back at the root, so Coins lands at the top
            // level.
            Assert.Same(root, collector.Defaults);
            Assert.Equal(3, (int)root["Level1"]["Stars"]);
            Assert.Equal(0, (int)root["Car0"][SaveGameJsonLoader250.ARRAY_ELEMENT]);
            Assert.True((bool)root["Car0"]["Unlocked"]);
            Assert.Equal(500, (int)root["Coins"]);
        }
    }
}
