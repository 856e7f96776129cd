/// <summary>
/// The copy text of the share and feedback messages. The game's body and status take {0} stage, {1} level
/// and {2} score.
/// </summary>
public static class CopyScript
{
	public static string gameEmailAddress = "";
	public static string gameEmailSubject = "Beat my time!";
	public static string gameEmailBody = "I flew {0} level {1} in {2} seconds. Can you fly it faster?";

	public static string menuEmailAddress = "";
	public static string menuEmailSubject = "A helicopter game to try";
	public static string menuEmailBody = "Fly the helicopter through every stage and beat my best times.";

	public static string feedbackEmailAddress = "feedback@example.com";
	public static string feedbackEmailSubject = "Feedback";
	public static string feedbackEmailBody = "";

	public static string gameTwitterStatus = "I flew {0} level {1} in {2} seconds!";
	public static string menuTwitterStatus = "Flying my helicopter through every stage.";
}
