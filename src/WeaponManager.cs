using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads every primary and secondary weapon prefab once, keeps them as inactive children, and hands
/// them out and takes them back.
/// </summary>
public class WeaponManager : MonoBehaviour {
	
	Dictionary<string,Weapon> primaryWeapons;
	Weapon unlockedPrimaryWeapon;
	Dictionary<string,Weapon> secondaryWeapons;
	
	Dictionary<string,Weapon> unlockedSecondaryWeapons;
	
	List<string> primaryWeaponNames;
	List<string> secondaryWeaponNames;
	List<string> unlockedSecondaryWeaponNames;
	
	public int NumOfUnlockedSecondaryWeapons{
		get {
			return unlockedSecondaryWeapons.Count;
		}
	}
	bool isMobileSlow;
	
	static WeaponManager instance;
	/// <summary>
	/// A manager created here or placed in the scene is set up in its Awake.
	/// </summary>
	public static WeaponManager Instance{
		get {
			if(instance == null){
				instance = FindObjectOfType(typeof(WeaponManager)) as WeaponManager;
			
				if(instance == null){
					instance = new GameObject("_WeaponManager").AddComponent<WeaponManager>();
				}
			}
			
			return instance;
		}	
	}
	
	void Awake(){
		
		// The first instance persists across scenes, and later copies destroy themselves.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
			Setup();
		}
		else if(instance != this){
			Destroy(gameObject);
			return;
		}
	}
	
	string fallbackSecondaryWeaponName;
	public void Empty() { }
	
	void Setup()
	{
		InventoryGroup primaryGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.PrimaryWeapons);
		InventoryGroup secondaryGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.PowerWeapons);
		
		isMobileSlow = Platforms.IsMobileSlow;
		
		/// PRIMARY WEAPONS
		primaryWeapons = new Dictionary<string, Weapon>();
		unlockedPrimaryWeapon = null;
		
		/// SECONDARY WEAPONS
		secondaryWeapons = new Dictionary<string, Weapon>();
		primaryWeaponNames = new List<string>();
		secondaryWeaponNames = new List<string>();
		unlockedSecondaryWeapons = new Dictionary<string, Weapon>();
		unlockedSecondaryWeaponNames = new List<string>();
		
		// The first secondary item is the fallback that stays unlocked when nothing else is, so
		// the group must not be empty.
		fallbackSecondaryWeaponName = secondaryGroup.Items[0].Type.ToString();
		
		Weapon weapon;
		InventoryItem invItem;
				
		// primary weapons
		for(int i=primaryGroup.Items.Count-1; i>=0; i--) {
			
			invItem = primaryGroup.Items[i];
			
			weapon = LoadWeapon(invItem.Type);
			
			if( unlockedPrimaryWeapon == null && invItem.Activated ) {
				unlockedPrimaryWeapon = weapon;
			}
			
			primaryWeapons.Add(invItem.Type.ToString(), weapon);
			primaryWeaponNames.Add(invItem.Type.ToString());
		}
		
		// secondary weapons
		for(int i=0; i<secondaryGroup.Items.Count; i++) {
			invItem = secondaryGroup.Items[i];
			
			weapon = LoadWeapon(invItem.Type);
			
			// Unlocking any item after the first also locks the first. The first logs a warning
			// through LockSecondaryWeapon if it was not unlocked.
			if( invItem.Activated || (invItem.Quantity >= 1) ) {
				InternalUnlockSecondaryWeapon(invItem.Type.ToString(), weapon);
			}
			
			secondaryWeapons.Add(invItem.Type.ToString(), weapon);
			secondaryWeaponNames.Add(invItem.Type.ToString());
		}
	}
	
	string GetMorePowerfulWeaponName(string weaponName)
	{
		// Only the final character is bumped and it must be a digit, e.g. "Gun_1" becomes "Gun_2"
		// and "Gun_9" becomes "Gun_10".
		int lastDigit = int.Parse(""+weaponName[weaponName.Length-1]);
		lastDigit ++;
		
		// "remove" last char obviously because it doesn't count toward the char-count but its for the INDEX value.
		weaponName = weaponName.Remove(weaponName.Length-1);
		return weaponName+lastDigit;
	}
	
	string GetLessPowerfulWeaponName(string weaponName)
	{
		int lastDigit = int.Parse(""+weaponName[weaponName.Length-1]);
		lastDigit --;
		
		// "remove" last char obviously because it doesn't count toward the char-count but its for the INDEX value.
		weaponName = weaponName.Remove(weaponName.Length-1);
		return weaponName+lastDigit;
	}
	
	Weapon LoadWeapon(InventoryItemTypes invItemType)
	{
		// Load the prefab
		string weaponName = invItemType.ToString();
		// The prefab under Resources/Weapons must be named exactly as the enum value.
		GameObject prefab = (GameObject)Resources.Load("Weapons/" + weaponName);
	
		// Make an instance
		GameObject spawnedGameObject = (GameObject)Instantiate(prefab);
		
		Weapon weapon = spawnedGameObject.GetComponent<Weapon>();
		weapon.Setup(isMobileSlow);
		weapon.InvItemType = invItemType;
		
		GeneralUtils.RemoveCloneFromName(spawnedGameObject);
		
		// Make it the child of the WeaponManager
		spawnedGameObject.transform.parent = transform;
		// Stays inactive until a getter activates it.
		spawnedGameObject.SetActive(false);
		
		// Return it
		return weapon;
	}
	
	public Weapon GetUnlockedSecondaryWeapon(int index)
	{
		Weapon returnVal = null;
		
		// Returns null for an out-of-range index. Unlike the primary getters, it does not activate
		// the object.
		if( index >= 0 && index < unlockedSecondaryWeaponNames.Count ) {
			returnVal = unlockedSecondaryWeapons[ unlockedSecondaryWeaponNames[index] ];
			returnVal.InitNew();
		}
		
		return returnVal;
	}
	
	public Weapon GetAnySecondaryWeapon(int index)
	{
		Weapon returnVal = secondaryWeapons[ secondaryWeaponNames[index] ];
		returnVal.InitNew();
		return returnVal;
	}
	
	public Weapon GetAnySecondaryWeapon(string weaponName)
	{
		Weapon returnVal = secondaryWeapons[weaponName];
		returnVal.InitNew();
		return returnVal;
	}
	
	/// <summary>
	/// Skips InitNew, so ammo, cooldown and audio source are left as they were. Pair it with
	/// ReleaseWeaponWithoutInit.
	/// </summary>
	public Weapon GetAnySecondaryWeaponWithoutInit(string weaponName)
	{
		Weapon returnVal = secondaryWeapons[weaponName];
		returnVal.gameObject.SetActive(true);
		return returnVal;
	}
	
	public Weapon GetPrimaryWeapon()
	{
		Weapon returnVal = unlockedPrimaryWeapon;
		returnVal.gameObject.SetActive(true);
		returnVal.InitNew();
		return returnVal;
	}
	
	public Weapon GetAnyPrimaryWeapon(string weaponName)
	{
		Weapon returnVal = primaryWeapons[weaponName];
		returnVal.gameObject.SetActive(true);
		returnVal.InitNew();
		return returnVal;
	}
	
	public Weapon GetAnyPrimaryWeaponWithoutInit(string weaponName)
	{
		Weapon returnVal = primaryWeapons[weaponName];
		returnVal.gameObject.SetActive(true);
		return returnVal;
	}
	
	/// Any weapon loaded or otherwise initialized MUST be released to avoid memory leaks.
	public void ReleaseWeapon(Weapon weapon)
	{
		// Return the weapon to the WeaponManager
		weapon.transform.parent = transform;
		weapon.gameObject.SetActive(false);
		// Gives back the audio source fetched by InitNew.
		weapon.Released();
		
		// Make sure to remove all references to the weapon
		// I.E. in your code you'll do:
		// weapon = null;
		// after calling this function
	}
	
	/// Any weapon loaded or otherwise initialized MUST be released to avoid memory leaks.
	public void ReleaseWeaponWithoutInit(Weapon weapon)
	{
		// Return the weapon to the WeaponManager
		weapon.transform.parent = transform;
		weapon.gameObject.SetActive(false);
		
		// Make sure to remove all references to the weapon
		// I.E. in your code you'll do:
		// weapon = null;
		// after calling this function
	}
	
	void InternalUnlockSecondaryWeapon(string weaponName, Weapon weapon)
	{
		if( !unlockedSecondaryWeapons.ContainsKey(weaponName) ) {
			unlockedSecondaryWeapons.Add(weaponName, weapon);
		}
		if( !unlockedSecondaryWeaponNames.Contains(weaponName) ) {
			unlockedSecondaryWeaponNames.Add(weaponName);
		}
		
		// Any other secondary displaces the fallback. InternalLockSecondaryWeapon restores it when
		// the unlocked count drops to 0.
		if( weaponName != fallbackSecondaryWeaponName ) {
			LockSecondaryWeapon(fallbackSecondaryWeaponName);
		}
	}
	
	public void UnlockSecondaryWeapon(string weaponName)
	{
		Weapon weapon = secondaryWeapons[weaponName];
		
		if( unlockedSecondaryWeapons.ContainsKey(weaponName) ) {
			Debug.LogWarning("Secondary Weapon Already Unlocked");
			return; // Already unlocked
		}
		else {
			InternalUnlockSecondaryWeapon(weaponName, weapon);
		}
	}
	
	public void UnlockPrimaryWeapon(string weaponName)
	{
		Weapon weapon = primaryWeapons[weaponName];
		
		// Only one primary is unlocked at a time, so this replaces the previous one.
		unlockedPrimaryWeapon = weapon;
	}
	
	public InventoryItemTypes GetUnlockedPrimaryWeaponInventoryType()
	{
		return unlockedPrimaryWeapon.InvItemType;
	}
	public Texture2D GetUnlockedPrimaryWeaponGraphic()
	{
		return unlockedPrimaryWeapon.weaponGraphic;
	}

	void InternalLockSecondaryWeapon(string weaponName, Weapon weapon)
	{
		if( unlockedSecondaryWeapons.ContainsKey(weaponName) ) {
			unlockedSecondaryWeapons.Remove(weaponName);
		}
		if( unlockedSecondaryWeaponNames.Contains(weaponName) ) {
			unlockedSecondaryWeaponNames.Remove(weaponName);
		}
		
		if( NumOfUnlockedSecondaryWeapons == 0 ) {
			UnlockSecondaryWeapon( fallbackSecondaryWeaponName );
		}
	}
	
	public void LockSecondaryWeapon(string weaponName)
	{
		Weapon weapon = secondaryWeapons[weaponName];
		
		if( !unlockedSecondaryWeapons.ContainsKey(weaponName) ) {
			Debug.LogWarning("Secondary Weapon Already Locked");
			return; // Already locked
		}
		else {
			InternalLockSecondaryWeapon(weaponName, weapon);
		}
	}
}
