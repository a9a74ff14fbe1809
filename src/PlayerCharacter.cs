/*
 * Manages what a character wears and how it looks. Weapons are parented to a right- or left-hand
 * bone, at either hand or store offsets. Gear is loaded from Resources by its type name and kept
 * one per AttachTypes slot in attachResources. Each piece either swaps a body texture or is
 * parented to the head or torso bone. Textures and the shader captured in Awake let UnloadGear,
 * ResetPlayerMaterials and the invincibility flash restore the original look.
 */
using UnityEngine;
using System.Collections;

public class PlayerCharacter : MonoBehaviour
{
    public PlayerController playerController;
    public enum AttachTypes
    {
        HEAD,
        TORSO,
        LEGS,
    }
    public Transform elbow;
    public Transform leftElbow;
    public Transform leftShoulder;
    public Transform weaponAttachBone;
    public Transform weaponLeftHandAttachBone;
    public Transform headAttachBone;
    public Transform torsoAttachBone;
    public Transform weaponPivotStatic;
    public Renderer characterRenderer;
    private Shader startShader;
    private Shader transShader;

    private Weapon lastAttachedWeapon;
    public Weapon LastAttachedWeapon
    {
        get
        {
            return lastAttachedWeapon;
        }
        set
        {
            lastAttachedWeapon = value;
        }
    }
    /// <summary>
    /// Indexed by (int)AttachTypes: 0 head, 1 torso, 2 legs, with at most one gear object per slot.
    /// </summary>
    private GameObject[] attachResources = new GameObject[3];
    /// <summary>
    /// Same indexing. Head has no default; torso and legs hold the main textures of materials 0 and
    /// 1.
    /// </summary>
    private Texture2D[] defaultTextures = new Texture2D[3];

    void Awake()
    {
        defaultTextures[0] = null;
        defaultTextures[1] = characterRenderer.materials[0].mainTexture as Texture2D;
        defaultTextures[2] = characterRenderer.materials[1].mainTexture as Texture2D;
        startShader = characterRenderer.materials[0].shader;
        // Used only during the flash. startShader is read from material 0 but is restored to every
        // material afterward.
        transShader = Shader.Find("Transparent/Diffuse");
    }

    void Start()
    {
        playerController.myDeath += PlayerDeath;
    }

    void OnDestroy()
    {
        ResetPlayerMaterials();
    }

    public void ResetPlayerColor()
    {
        foreach (Material material in characterRenderer.materials)
        {
            material.color = Color.white;
        }
    }

    public void ResetPlayerMaterials()
    {
        // The HEAD call has no effect, since SwapGearTexture has no HEAD case.
        ResetPlayerColor();
        SwapGearTexture(AttachTypes.HEAD, defaultTextures[0]);
        SwapGearTexture(AttachTypes.TORSO, defaultTextures[1]);
        SwapGearTexture(AttachTypes.LEGS, defaultTextures[2]);
    }

    public void PlayerDeath()
    {
    }

    public void InvincibilityFlash()
    {
        StartCoroutine("InvincibilityFlashInternal");
    }

    IEnumerator InvincibilityFlashInternal()
    {
        foreach (Material m in characterRenderer.materials)
        {
            // The transparent shader is what lets the 0.2 alpha below show as see-through.
            m.shader = transShader;
        }
        // Nine cycles of 0.166 seconds at 20% alpha and 0.166 seconds opaque, about 3 seconds in
        // all.
        for (int i = 0; i < 9; ++i)
        {
            foreach (Material m in characterRenderer.materials)
            {
                m.color = new Color(1f, 1f, 1f, 0.2f);
            }
            yield return new WaitForSeconds(0.166f);
            foreach (Material m in characterRenderer.materials)
            {
                m.color = Color.white;
            }
            yield return new WaitForSeconds(0.166f);
        }
        foreach (Material m in characterRenderer.materials)
        {
            m.shader = startShader;
        }
    }

    public void AttachWeapon(Weapon weapon, bool isStore)
    {
        lastAttachedWeapon = weapon;
        if (weapon.rightHanded)
        {
            weapon.transform.parent = weaponAttachBone;
        }
        else
        {
            weapon.transform.parent = weaponLeftHandAttachBone;
        }
        weapon.transform.localPosition = weapon.handLocalPos;
        weapon.transform.localRotation = Quaternion.identity;

        // In the store, storeOffset and storeRot replace the hand pose while keeping the chosen
        // hand bone as parent.
        if (isStore)
        {
            weapon.transform.localPosition = weapon.storeOffset;
            weapon.transform.localEulerAngles = weapon.storeRot;
        }
    }

    public void EquipGear(InventoryItem item)
    {
        // The type name is both the resource path under Gear/ and the name checked against
        // attached objects. The check depends on RemoveCloneFromName leaving the instance named
        // exactly this.
        string gearType = item.Type.ToString();
        bool wasEquiped = false;
        foreach (GameObject attached in attachResources)
        {
            if (attached != null && attached.name == gearType)
            {
                wasEquiped = true;
            }
        }

        // Equipping gear that is already attached does nothing.
        if (!wasEquiped)
        {
            GameObject gearObject = (GameObject)Instantiate((GameObject)Resources.Load("Gear/" + gearType));
            gearObject = ResourceLoader.RemoveCloneFromName(gearObject);
            Gear gear = gearObject.GetComponent<Gear>();
            AttachTypes type = gear.type;
            // Existing gear in the same slot is unloaded first, which also restores its default
            // texture if it swapped one.
            if (attachResources[(int)type] != null)
            {
                UnloadGear(type);
            }
            attachResources[(int)type] = gearObject;
            // Texture gear only changes a body material, and its object stays as the slot record.
            // Other gear is parented to the head or torso bone by type.
            if (gear.gearTex != null)
            {
                SwapGearTexture(gear.type, gear.gearTex);
            }
            else
            {
                switch (type)
                {
                    case AttachTypes.HEAD:
                        gearObject.transform.ParentWithoutLocalTransformChanges(headAttachBone);
                        break;
                    case AttachTypes.TORSO:
                        gearObject.transform.ParentWithoutLocalTransformChanges(torsoAttachBone);
                        break;
                }
            }
        }
    }

    public void UnloadAllGear()
    {
        for (int i = 0; i < attachResources.Length; i++)
        {
            GameObject attached = attachResources[i];
            if (attached != null)
            {
                // Casting the index back to AttachTypes relies on the enum values matching the
                // array indices.
                UnloadGear((AttachTypes)i);
            }
        }
    }

    public void UnloadGear(AttachTypes attachType)
    {
        GameObject gearObject = attachResources[(int)attachType];
        if (gearObject != null)
        {
            Gear gear = gearObject.GetComponent<Gear>();
            if (gear.gearTex != null)
            {
                // Only texture gear needs a restore; object gear goes away with Destroy.
                SwapGearTexture(gear.type, defaultTextures[(int)attachType]);
            }
            Destroy(gearObject);
            attachResources[(int)attachType] = null;
        }
    }

    private void SwapGearTexture(AttachTypes attachType, Texture2D gearTex)
    {
        // HEAD has no case, so head textures leave the renderer unchanged.
        switch (attachType)
        {
            case AttachTypes.TORSO:
                characterRenderer.materials[0].mainTexture = gearTex;
                break;
            case AttachTypes.LEGS:
                characterRenderer.materials[1].mainTexture = gearTex;
                break;
        }
    }
}
