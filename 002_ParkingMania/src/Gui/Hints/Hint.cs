/*
 * Describes a hint: a picture name, its text and a cooldown in seconds. Only the three factories
 * make hints, each pairing the caller's text with a fixed picture and cooldown, so a new
 * objective's hint cools down three times as long as the other two; the properties are set once
 * and never change.
 */
namespace ParkingMania.Gui.Hints
{
	public class Hint
	{
		static string NEW_OBJECTIVE_PIC_NAME = "new_oject_mini.png";
		static string DONE_OBJECTIVE_PIC_NAME = "done_objective_mini.png";
		static string ACHIEV_UNLOCKED_PIC_NAME = "ach_unlecked_mini.png";

		/// <summary>
		/// Cooldowns of 15 and 5, given as CooldownSeconds values.
		/// </summary>
		static readonly float NEW_OBJECTIVE_COOLDOWN = 15;
		static readonly float DONE_OBJECTIVE_COOLDOWN = 5;
		static readonly float ACHIEVEMENT_COOLDOWN = 5;

		private Hint(string picName, string hintInfo, float cooldownSeconds)
		{
			PictureName = picName;
			HintInfo = hintInfo;
			CooldownSeconds = cooldownSeconds;
		}

		public static Hint NewObjective(string text)
		{
			return new Hint(NEW_OBJECTIVE_PIC_NAME, text, NEW_OBJECTIVE_COOLDOWN);
		}

		public static Hint DoneObjective(string text)
		{
			return new Hint(DONE_OBJECTIVE_PIC_NAME, text, DONE_OBJECTIVE_COOLDOWN);
		}

		public static Hint AchievementUnlocked(string text)
		{
			return new Hint(ACHIEV_UNLOCKED_PIC_NAME, text, ACHIEVEMENT_COOLDOWN);
		}

		public string PictureName { get; private set; }
		public string HintInfo { get; private set; }
		public float CooldownSeconds { get; private set; }
	}
}
