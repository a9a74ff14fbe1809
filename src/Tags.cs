/// <summary>
/// Holds tag names as string constants, so code refers to a tag through an identifier rather than a
/// typed literal. Each value must match a tag defined in the project exactly, including case.
/// </summary>
public class Tags {
	/// <summary>
	/// The first seven values, Untagged through GameController, are Unity's built-in tags. The rest
	/// exist only if they are added to the project's tag list, and Unity reports an error when code
	/// compares against an undefined tag.
	/// </summary>
	public const string UNTAGGED = "Untagged";
	public const string RESPAWN = "Respawn";
	public const string FINISH = "Finish";
	public const string EDITOR_ONLY = "EditorOnly";
	public const string MAIN_CAMERA = "MainCamera";
	public const string PLAYER = "Player";
	public const string GAME_CONTROLLER = "GameController";
	public const string NUTS = "Nuts";
	public const string ENEMY = "Enemy";
	public const string SHOOT_STRAIGHT_BUTTON = "ShootStraightButton";
	public const string SHOOT_ANGLE_BUTTON = "ShootAngleButton";
	public const string RELOAD_BUTTON = "ReloadButton";
	public const string DESCENT_TRIGGER = "DescentTrigger";
	public const string INSTANT_DEATH_TRIGGER = "InstantDeathTrigger";
	public const string GROUND = "Ground";
	public const string SECONDARY_FIRE_BUTTON = "SecondaryFireButton";
	public const string PAUSE_BUTTON = "PauseButton";
	public const string CRATE = "Crate";
	public const string ENEMY_PROJECTILE = "EnemyProjectile";
	public const string FX_TEMPORAIRE = "FxTemporaire";
	public const string RESTART_LEVEL = "RestartLevel";
	public const string DAMAGE_PLAYER = "DamagePlayer";
	public const string DIVERT_PLAYER = "DivertPlayer";
	public const string TUTORIAL_TRIGGER = "TutorialTrigger";
	public const string LIGHT = "Light";
	public const string POWERUP_BUTTON = "PowerupButton";
	public const string CAMERA_TARGET = "CameraTarget";
	public const string RVOBJ = "RVObj";
	public const string NUT_MANAGER = "NutManager";
}
