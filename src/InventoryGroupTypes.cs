/// <summary>Provides a list of the explicit inventory group types available to the player, as well as provides <see cref="InventoryGroupTypes.Unset"/> as an error-checking default</summary>
public enum InventoryGroupTypes
{
    /// <summary>Provides an error-checking default for group types</summary>
    Unset = -1,

    /// <summary>The primary weapons group type</summary>
    PrimaryWeapons = 100,

    /// <summary>The power weapons group type</summary>
    PowerWeapons = 200,

    /// <summary>The gear group type</summary>
    Gear = 300,

    /// <summary>The power-ups group type</summary>
    Powerups = 400,

    /// <summary>The bank group type</summary>
    Bank = 500,

    /// <summary>The donation group type</summary>
    Donate = 600,

    /// <summary>The thanks for donation group type</summary>
    ThankYou = 700,

    /// <summary>The leaderboards group type</summary>
    Leaderboards = 800,
}
