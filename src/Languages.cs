/// <summary>Provides a list of support languages</summary>
public enum Languages
{
    /// <summary>Specifies English language</summary>
    EN = 0,
}
