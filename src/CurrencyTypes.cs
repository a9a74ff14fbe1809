/// <summary>Provides a list of the explicit currency types available to the player, as well as provides <see cref="CurrencyTypes.Unset"/> as an error-checking default</summary>
public enum CurrencyTypes
{
    /// <summary>Provides an error-checking default for currency types</summary>
    Unset = -1,

    /// <summary>The soft currency type</summary>
    Soft,

    /// <summary>The hard currency type; a type of currency that is earned in-game</summary>
    Hard,

    /// <summary>The real currency type; a type of currency that is purchased via in-app purchases</summary>
    Real,
}
