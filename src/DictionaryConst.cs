/// <summary>
/// Shared string constants: the UI root object name, and identifiers that each name a screen
/// resolution followed by a suffix letter.
/// </summary>
public class DictionaryConst
{
	public const string UIRoot = "UI Root";

	public const string s_1920_1080_f = "s_1920_1080_f";
	public const string s_1920_1080_n = "s_1920_1080_n";

	public const string s_1600_900_f = "s_1600_900_f";

	public const string s_1366_768_f = "s_1366_768_f";
	public const string s_1280_720_f = "s_1280_720_f";

	public const string s_800_600_f = "s_800_600_f";
}
