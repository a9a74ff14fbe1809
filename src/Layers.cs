/// <summary>
/// Holds the names of the layers the project uses as string constants, so code can refer to a layer
/// through one shared name instead of retyping its text.
/// </summary>
public class Layers {

	public const string DEFAULT = "Default";

	public const string TRANSPARENT_FX = "TransparentFX";

	public const string IGNORE_RAYCAST = "Ignore Raycast";

	public const string WATER = "Water";

	public const string UI = "UI";

	public const string ENEMY = "Enemy";

	public const string PLAYER = "Player";

	public const string PICKUP = "Pickup";

	public const string PLAYER_PROJECTILE = "PlayerProjectile";

	public const string GROUND = "Ground";

	public const string MENU_3D = "Menu3D";

	public const string WEAPON = "Weapon";

	public const string SECONDARY_FIRE_UI = "SecondaryFireUI";

	public const string MENU_BUTTON = "MenuButton";

}
