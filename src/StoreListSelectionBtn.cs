/*
 * Labels a store group button with localised text looked up from the group type's name,
 * upper-cased and copied to its drop shadow.
 */
using UnityEngine;

public class StoreListSelectionBtn : MonoBehaviour
{
    public InventoryGroupTypes type;
    public tk2dTextMesh title;
    public tk2dTextMesh titleDropShadow;

    void Start()
    {
        title.text = LocalizationManager.GetText(type.ToString(), type.ToString() + "_Title").ToUpper();
        title.Commit();
        titleDropShadow.text = title.text;
        titleDropShadow.Commit();
    }
}
