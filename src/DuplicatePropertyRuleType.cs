/// <summary>A list of rules that may apply when coming across a repeated <see cref="GenericPropertyTemplate"/> type in <see cref="GenericPropertiesTemplate"/> list</summary>
public enum DuplicatePropertyRuleType
{
    /// <summary>No rule applies</summary>
    None = 0,

    /// <summary>Remove the original <see cref="GenericPropertyTemplate"/> type from the list, and then add the most recent</summary>
    RemoveRunningProperty,

    /// <summary>Removes the most recent <see cref="GenericPropertyTemplate"/> type from the list; the original type remains in list</summary>
    DontAddCurrentProperty,
}
