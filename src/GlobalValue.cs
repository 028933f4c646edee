/// <summary>
/// PlayerPrefs key names shared by several scripts.
/// </summary>
public class GlobalValue {
	public const string levelReached = "levelReached";
	public const string levelReached2 = "levelReached2";
	public const string isRuneGet = "isRuneGet";
}
