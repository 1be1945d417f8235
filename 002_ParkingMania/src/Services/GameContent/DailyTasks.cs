/*
 * Defines the concrete daily task kinds. Each passes its DailyTaskType to the base and sends
 * itself to the matching visitor overload in Accept. Kinds with a parameter choose it in Setup
 * from a JSON template and a Random, and they save and load it after the base's own items. OnLoad
 * falls back to a fixed default when an item is missing. Detail gives the text that identifies the
 * parameter, either the raw level number or a localized name.
 */
using System;
using System.Linq;
using Ixrivan.Engine.Services.Localization;
using Newtonsoft.Json.Linq;
using ParkingMania.Model.LevelModels;
using ParkingMania.Services.Data;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// This kind has no parameter of its own; its state is only what the base saves.
    /// </summary>
    public class DailyTaskBuyCarLives : DailyTask
    {
        public DailyTaskBuyCarLives() : base(DailyTaskType.BuyCarLives) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }

    public class DailyTaskCollectCoins : DailyTask
    {
        public DailyTaskCollectCoins() : base(DailyTaskType.CollectCoins) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Complete one given level, one of those the player can play.
    /// </summary>
    public class DailyTaskCompleteLevel : DailyTask
    {
        public DailyTaskCompleteLevel() : base(DailyTaskType.CompleteLevel) { }
        public int LevelNum { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
        public override string Detail { get { return LevelNum.ToString(); } }

        /// <summary>
        /// The template is ignored; the level comes from the random pick alone.
        /// </summary>
        protected internal override void Setup(JObject template, Random random)
        {
            LevelNum = _PickLevel(random);
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("LevelNum", LevelNum); }
        /// <summary>
        /// A missing item loads as level 1.
        /// </summary>
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); LevelNum = loader.Load("LevelNum", 1); }

        /// <summary>
        /// Picks uniformly among the packs whose AvailableType is Available. With none,
        /// random.Next(0) returns 0 and the indexer throws.
        /// </summary>
        internal static int _PickLevel(Random random)
        {
            var packs = GCS.LevelPackService.Levels.Where(p => p.AvailableType == (int)LevelPackAvailableType.Available).ToList();
            return packs[random.Next(packs.Count)].Num;
        }
    }

    public class DailyTaskCompleteLevelUsingHandling : DailyTask
    {
        public DailyTaskCompleteLevelUsingHandling() : base(DailyTaskType.CompleteLevelUsingHandling) { }
        public LevelModelHandling Handling { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }

        protected internal override void Setup(JObject template, Random random)
        {
            // The template key is "Handling", with Normal as the fallback given to _Pick.
            Handling = _Pick(template, "Handling", random, LevelModelHandling.Normal);
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("Handling", Handling); }
        /// <summary>
        /// A missing item loads as EasyLCD.
        /// </summary>
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); Handling = loader.Load("Handling", LevelModelHandling.EasyLCD); }
    }

    public class DailyTaskCompleteNumLevels : DailyTask
    {
        public DailyTaskCompleteNumLevels() : base(DailyTaskType.CompleteNumLevels) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }

    public class DailyTaskEarnMedal : DailyTask
    {
        public DailyTaskEarnMedal() : base(DailyTaskType.EarnMedal) { }
        public int LevelNum { get; private set; }
        public LevelScoreMedalType TargetMedalType { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
        /// <summary>
        /// GOLD_MEDAL reads the localized text "medal_GOLD_MEDAL".
        /// </summary>
        public override string Detail { get { return LocalizationService.GetText("medal_" + TargetMedalType); } }

        protected internal override void Setup(JObject template, Random random)
        {
            // The medal level uses the same picker, so it is always one of the available packs.
            LevelNum = DailyTaskCompleteLevel._PickLevel(random);
            TargetMedalType = _Pick(template, "Medal", random, LevelScoreMedalType.BRONZE_MEDAL);
        }

        protected internal override void OnSave(ISaver saver)
        {
            base.OnSave(saver);
            saver.Save("LevelNum", LevelNum);
            saver.Save("Medal", TargetMedalType);
        }

        protected internal override void OnLoad(ILoader loader)
        {
            base.OnLoad(loader);
            LevelNum = loader.Load("LevelNum", 1);
            // A missing item loads as GOLD_MEDAL.
            TargetMedalType = loader.Load("Medal", LevelScoreMedalType.GOLD_MEDAL);
        }
    }

    public class DailyTaskExchangeCoins : DailyTask
    {
        public DailyTaskExchangeCoins() : base(DailyTaskType.ExchangeCoins) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }

    public class DailyTaskLOTD : DailyTask
    {
        public DailyTaskLOTD() : base(DailyTaskType.CompleteLOTD) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Open a booster of the type, any type for Any. The visitor passes the opened type as the
    /// amount.
    /// </summary>
    public class DailyTaskOpenBooster : DailyTask
    {
        public DailyTaskOpenBooster() : base(DailyTaskType.OpenBooster) { }
        public BoosterType Booster { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }

        /// <summary>
        /// The amount carries a BoosterType cast to int, and a match always adds 1. Opening the
        /// matching type calls base.UpdateProgress(levelNum, 1). Any other type adds nothing,
        /// unless the task is Any.
        /// </summary>
        public override void UpdateProgress(int levelNum, int amount)
        {
            if (Booster == BoosterType.Any || (BoosterType)amount == Booster)
                base.UpdateProgress(levelNum, 1);
        }

        protected internal override void Setup(JObject template, Random random)
        {
            // A template without "Booster" means Any. Otherwise the name is parsed with
            // Enum.Parse, which throws on a name it does not know.
            Booster = template["Booster"] == null ? BoosterType.Any : (BoosterType)Enum.Parse(typeof(BoosterType), (string)template["Booster"]);
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("Booster", Booster); }
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); Booster = loader.Load("Booster", BoosterType.Any); }
    }

    public class DailyTaskParkColor : DailyTask
    {
        public DailyTaskParkColor() : base(DailyTaskType.ParkColor) { }
        public CarColor Color { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
        /// <summary>
        /// The localized key is "color_" followed by the enum name.
        /// </summary>
        public override string Detail { get { return LocalizationService.GetText("color_" + Color); } }

        protected internal override void Setup(JObject template, Random random)
        {
            // The template key is "Color", with None as the fallback given to _Pick.
            Color = _Pick(template, "Color", random, CarColor.None);
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("Color", Color); }
        /// <summary>
        /// A missing item loads as Red.
        /// </summary>
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); Color = loader.Load("Color", CarColor.Red); }
    }

    /// <summary>
    /// Park with the trailer of the given kind.
    /// </summary>
    public class DailyTaskParkPlaneTrailer : DailyTask
    {
        public DailyTaskParkPlaneTrailer() : base(DailyTaskType.ParkPlaneTrailer) { }
        public int Trailer { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }

        protected internal override void Setup(JObject template, Random random)
        {
            // Unlike Booster, this is read with no fallback, so the template has to carry
            // "Trailer".
            Trailer = (int)template["Trailer"];
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("Trailer", Trailer); }
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); Trailer = loader.Load("Trailer", 1); }
    }

    public class DailyTaskParkSubType : DailyTask
    {
        public DailyTaskParkSubType() : base(DailyTaskType.ParkSubType) { }
        public CarSubType SubType { get; private set; }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
        /// <summary>
        /// The localized key is "car_kind_" followed by the enum name.
        /// </summary>
        public override string Detail { get { return LocalizationService.GetText("car_kind_" + SubType); } }

        protected internal override void Setup(JObject template, Random random)
        {
            SubType = _Pick(template, "SubType", random, CarSubType.None);
        }

        protected internal override void OnSave(ISaver saver) { base.OnSave(saver); saver.Save("SubType", SubType); }
        /// <summary>
        /// A missing item loads as Truck.
        /// </summary>
        protected internal override void OnLoad(ILoader loader) { base.OnLoad(loader); SubType = loader.Load("SubType", CarSubType.Truck); }
    }

    public class DailyTaskParkTrailers : DailyTask
    {
        public DailyTaskParkTrailers() : base(DailyTaskType.ParkTrailers) { }
        public override void Accept(IDailyTaskVisitor visitor) { visitor.Visit(this); }
    }
}
