/// <summary>
/// Holds scene names as constants; each value must match a scene's name exactly for name-based
/// loading to work.
/// </summary>
public class Scenes {
	public const string LOGO_SCREEN = "LogoScreen";
	public const string TITLE_SCREEN = "TitleScreen";
	public const string PRIMARY_GAME = "PrimaryGame";
	public const string LOADER_INTERMEDIATE_ANDROID = "LoaderIntermediateAndroid";
	public const string LOADER_INTERMEDIATE_IOS = "LoaderIntermediateiOS";
	public const string MENUS = "Menus";
}
