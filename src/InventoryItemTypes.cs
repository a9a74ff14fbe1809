/// <summary>A categorized list of all inventory items that a player may acquire</summary>
public enum InventoryItemTypes
{
    /// <summary>Provides an error-checking default for inventory item types</summary>
    Unset = -1,

    /// <summary>A weapon</summary>
    Pistol_1 = 0,

    /// <summary>A weapon</summary>
    Knockback_Pistol_1 = 10,

    /// <summary>A weapon</summary>
    Revolver_1 = 20,

    /// <summary>A weapon</summary>
    SMG_1 = 100,

    /// <summary>A weapon</summary>
    SMG_2 = 101,

    /// <summary>A weapon</summary>
    M16_1 = 103,

    /// <summary>A weapon</summary>
    M16_2 = 104,

    /// <summary>A weapon</summary>
    SawedOff_1 = 106,

    /// <summary>A weapon</summary>
    SawedOff_2 = 107,

    /// <summary>A weapon</summary>
    Sniper_1 = 109,

    /// <summary>A weapon</summary>
    Sniper_2 = 110,

    /// <summary>A weapon</summary>
    LittlePiggy_1 = 112,

    /// <summary>A weapon</summary>
    LittlePiggy_2 = 113,

    /// <summary>A weapon</summary>
    RPG_1 = 115,

    /// <summary>A weapon</summary>
    RPG_2 = 116,

    /// <summary>A weapon</summary>
    Flamethrower_1 = 118,

    /// <summary>A weapon</summary>
    Flamethrower_2 = 119,

    /// <summary>A weapon</summary>
    Cannon_1 = 121,

    /// <summary>A weapon</summary>
    Cannon_2 = 122,

    /// <summary>A weapon</summary>
    Blunderbuss_1 = 124,

    /// <summary>A weapon</summary>
    Blunderbuss_2 = 125,

    /// <summary>A weapon</summary>
    FreezeRay_1 = 127,

    /// <summary>A weapon</summary>
    FreezeRay_2 = 128,

    /// <summary>A gear</summary>
    GroundPound = 200,

    /// <summary>A gear</summary>
    SlideKick,

    /// <summary>A gear</summary>
    Diamonds,

    /// <summary>A gear</summary>
    Magnetic,

    /// <summary>A gear</summary>
    MajorTom,

    /// <summary>A gear</summary>
    Hermes,

    /// <summary>A gear</summary>
    RankBoost,

    /// <summary>A power-up</summary>
    CrateDelivery = 300,

    /// <summary>A power-up</summary>
    Revive,

    /// <summary>A power-up</summary>
    DaBeat,

    /// <summary>A soft currency</summary>
    nutspurchase1 = 400,

    /// <summary>A soft currency</summary>
    nutspurchase2,

    /// <summary>A soft currency</summary>
    nutspurchase3,

    /// <summary>A soft currency</summary>
    nutspurchase4,

    /// <summary>A soft currency</summary>
    nutspurchase5,

    /// <summary>A hard currency</summary>
    bondspurchase1,

    /// <summary>A hard currency</summary>
    bondspurchase2,

    /// <summary>A hard currency</summary>
    bondspurchase3,

    /// <summary>A hard currency</summary>
    bondspurchase4,

    /// <summary>A hard currency</summary>
    bondspurchase5,

    /// <summary>A donation</summary>
    donation,
}
