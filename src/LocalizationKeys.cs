/*
 * Holds localization keys as string constants, grouped into nested section classes, so callers
 * write LocalizationKeys.SECTION.NAME instead of a literal. Each nested class has a CATEGORY
 * string, and every key in that class starts with that CATEGORY, a hyphen, and then the entry's
 * own name. All members are const, so their values are inlined wherever they are used. Renaming an
 * identifier leaves the key text unchanged, while editing a value changes the key that gets looked
 * up. Nothing here runs at runtime; the classes only hold data.
 */
using UnityEngine;

/// <summary>
/// The outer class declares no fields or methods of its own, only the nested section classes.
/// </summary>
public class LocalizationKeys {
	// -- General ------------------------------------
	public class GENERAL
	{
		/// <summary>
		/// This is the section name that every key below repeats as its prefix. A key added here
		/// should start with "General-" to keep that pattern.
		/// </summary>
		public const string CATEGORY = "General";
		// ---- Buttons ----
		public const string NEXT_BTN = "General-NextBtn";
		public const string PREVIOUS_BTN = "General-PreviousBtn";
		public const string CONTINUE_BTN = "General-ContinueBtn";
		public const string BACK_BTN = "General-BackBtn";
		public const string BUY_BTN = "General-BuyBtn";
		public const string RENT = "General-Rent";
		public const string RENTED = "General-Rented";
		public const string OK_BTN = "General-OkBtn";
		public const string CANCEL_BTN = "General-CancelBtn";
		public const string SHOOT_EM_UP_BTN = "General-ShootEmUpBtn";
		public const string NOT_ENOUGH_NUTS = "General-NotEnoughNuts";
		public const string BUY_MORE_NUTS = "General-BuyMoreNuts";
		public const string PURCHASED = "General-Purchased";
		/// <summary>
		/// The singular form is a separate key: the same stem with Singular appended.
		/// </summary>
		public const string BUNDLE_SIZE_PREFIX = "General-BundleSizePrefix";
		public const string BUNDLE_SIZE_PREFIX_SINGULAR = "General-BundleSizePrefixSingular";
		public const string CURRENTLY_OWNED_PREFIX = "General-CurrentlyOwnedPrefix";
		public const string REQUIRES = "General-Requires";
		public const string RANK = "General-Rank";
		public const string RANK_UP_CONGRATS = "General-RankUpCongrats";
		public const string GET = "General-Get";
		public const string DISABLED = "General-Disabled";
		public const string HOME = "General-Home";
		public const string PLAY = "General-Play";
		public const string EQUIPPED = "General-Equipped";
		public const string EQUIP = "General-Equip";
		public const string UNEQUIP = "General-Unequip";
		public const string LOADING = "General-Loading";

		// ---- General ----
		public const string CLAN = "General-Clan";
        /// <summary>
        /// These lines are indented with spaces rather than tabs, which has no effect on the
        /// constants.
        /// </summary>
        public const string MULTIPLIER = "General-Multiplier";
        public const string MEATBAGS = "General-Meatbags";
        /// <summary>
        /// Singular and plural forms are separate keys, as with NUT and NUTS or BOND and BONDS
        /// further down.
        /// </summary>
        public const string MEATBAG = "General-Meatbag";
        public const string FRIENDS = "General-Friends";
		public const string TAP_TO_LOGIN_TO_FACEBOOK = "General-TapToLoginToFacebook";
		public const string GET_FACEBOOK_NUTS = "General-GetFacebookNuts";
		public const string SCORE = "General-Score";
		public const string NUTS = "General-Nuts";
		/// <summary>
		/// NUTS and NUTS_FIELD are distinct keys, as are LEVEL, LVL_FIELD and LVL, even though
		/// their names overlap.
		/// </summary>
		public const string NUTS_FIELD = "General-NutsField";
		public const string ROBOT_SPREE_FIELD = "General-RobotSpreeField"; // Score
		public const string LEVEL = "General-Level";
		public const string LVL_FIELD = "General-LvlField";
		public const string LVL = "General-Lvl";
		public const string BEST = "General-Best";
		/// <summary>
		/// BEST and NEW_BEST are independent keys; neither value is built from the other.
		/// </summary>
		public const string NEW_BEST = "General-NewBest";
		public const string UNLOCKED = "General-Unlocked";
		public const string DEAD = "General-Dead";
		public const string ACTIVATE = "General-Activate";
		/// <summary>
		/// State pairs such as ACTIVATE and ACTIVATED, or EQUIP, EQUIPPED and UNEQUIP, each get
		/// their own key.
		/// </summary>
		public const string ACTIVATED = "General-Activated";
		public const string RESET_GAME = "General-ResetGame";
		/// <summary>
		/// The warning text has its own key, separate from the RESET_GAME label.
		/// </summary>
		public const string RESET_GAME_WARNING = "General-ResetGameWarning";
		/// <summary>
		/// Four keys, one for each combination of the Hrs/Hr and Mins/Min forms in their names.
		/// </summary>
		public const string TIME_HRS_MINS = "General-TimeHrsMins";
		public const string TIME_HRS_MIN = "General-TimeHrsMin";
		public const string TIME_HR_MINS = "General-TimeHrMins";
		public const string TIME_HR_MIN = "General-TimeHrMin";
		public const string WILL_LAST_FOR_TIME_PERIOD = "General-WillLastForTimePeriod";
		public const string STORE_QUANTITY_NOTICE = "General-StoreQuantityNotice";
		public const string TIME_REMAINING = "General-TimeRemaining";
		/// <summary>
		/// These long identifiers match their values word for word, written in upper snake case
		/// instead of camel case.
		/// </summary>
		public const string DEACTIVATING_EXISTING_GEAR_BY_RENTING_NEW_GEAR_TITLE = "General-DeactivatingExistingGearByRentingNewGearTitle";
		public const string DEACTIVATING_EXISTING_GEAR_BY_RENTING_NEW_GEAR_DESCRIPTION = "General-DeactivatingExistingGearByRentingNewGearDescription";
		public const string GEAR_TUTORIAL_TITLE = "General-GearTutorialTitle";
		public const string GEAR_TUTORIAL_DESCRIPTION = "General-GearTutorialDescription";
		
		/// <summary>
		/// PAUSED, RESUME and QUIT are plain labels in the same General- namespace as the button
		/// keys, even though they carry no Btn suffix.
		/// </summary>
		public const string PAUSED = "General-Paused";
		public const string RESUME = "General-Resume";
		public const string QUIT = "General-Quit";
		public const string CHALLENGES = "General-Challenges";
		public const string CHALLENGE_COMPLETE = "General-ChallengeComplete";
		public const string REVIVE_BTN = "General-ReviveBtn";
		public const string CHAIN_KILL = "General-ChainKill";
		public const string GET_NUTS = "General-GetNuts";
        public const string GET_BONDS = "General-GetBonds";
		public const string OPTIONS = "General-Options";
		/// <summary>
		/// Music and sound effects use four separate keys for their on and off states, not one key
		/// plus a state. The values write FX in capitals.
		/// </summary>
		public const string MUSIC_ON = "General-MusicOn";
		public const string SOUND_FX_ON = "General-SoundFXOn";
		public const string MUSIC_OFF = "General-MusicOff";
		public const string SOUND_FX_OFF = "General-SoundFXOff";
		
		/// <summary>
		/// This key lives in GENERAL and is reached as LocalizationKeys.GENERAL.CREDITS. It is
		/// separate from the nested CREDITS class further down, whose keys start with "Credits-".
		/// </summary>
		public const string CREDITS = "General-Credits";
		
		// Version Warning
		public const string APP_REQUIRES_UPDATE_MESSAGE = "General-AppRequiresUpdateMessage";
		/// <summary>
		/// UPDATE_REQUIRED and UPDATE_REQUIRED_MESSAGE form a title and body pair, in addition to
		/// APP_REQUIRES_UPDATE_MESSAGE above.
		/// </summary>
		public const string UPDATE_REQUIRED = "General-UpdateRequired";
		public const string UPDATE_REQUIRED_MESSAGE = "General-UpdateRequiredMessage";
		public const string DAY = "General-Day";
		public const string COLLECT_BTN = "General-CollectBtn";
		public const string DAILY_REWARDS = "General-DailyRewards";
		public const string COLLECTED = "General-Collected";
		
		/// <summary>
		/// COLLECT_IN, COLLECT_BTN and COLLECTED are three unrelated key strings that only share a
		/// stem.
		/// </summary>
		public const string COLLECT_IN = "General-CollectIn";
		/// <summary>
		/// The nut and bond purchase confirmations use the same Title/Description shape, differing
		/// only in the currency word.
		/// </summary>
		public const string CONFIRM_NUT_PURCHASE_TITLE = "General-ConfirmNutPurchaseTitle";
		public const string CONFIRM_NUT_PURCHASE_DESCRIPTION = "General-ConfirmNutPurchaseDescription";
        public const string CONFIRM_BOND_PURCHASE_TITLE = "General-ConfirmBondPurchaseTitle";
        public const string CONFIRM_BOND_PURCHASE_DESCRIPTION = "General-ConfirmBondPurchaseDescription";
        public const string NUT = "General-Nut";
        public const string BOND = "General-Bond";
        public const string BONDS = "General-Bonds";
        public const string TIME = "General-Time";
		
		// Local Push Notifications
		public const string LOCAL_NOTIFICATION_MESSAGE = "General-LocalNotificationMessage";
		/// <summary>
		/// COMPLETE_MESSAGE sits next to the notification keys but, like every other value here, is
		/// only the string "General-CompleteMessage".
		/// </summary>
		public const string COMPLETE_MESSAGE = "General-CompleteMessage";
		public const string ENGAGEMENT_SCREEN_COME_BACK_MESSAGE = "General-EngagementScreenComeBackMessage";
		public const string ITEM_UNLOCK_TITLE = "General-ItemUnlockTitle";
		public const string ITEM_UNLOCKED_MESSAGE = "General-ItemUnlockedMessage";
		public const string FOR = "General-For";
		/// <summary>
		/// FOR and REPLACES are short word keys with nothing in their values linking them to the
		/// notification keys above.
		/// </summary>
		public const string REPLACES = "General-Replaces";
	}
   

    
	
	
	// -- Primary Weapons ----------------------------
	public class PRIMARY_WEAPONS
	{
		/// <summary>
		/// The weapon sections below use underscores after the hyphen to join the item name, a tier
		/// number and Title or Description.
		/// </summary>
		public const string CATEGORY = "PrimaryWeapons";
		/// <summary>
		/// The section's own title key repeats the category name after the hyphen.
		/// </summary>
		public const string PRIMARY_WEAPONS_TITLE = "PrimaryWeapons-PrimaryWeapons_Title";
		public const string PISTOL_1_TITLE = "PrimaryWeapons-Pistol_1_Title";
		public const string PISTOL_1_DESCRIPTION = "PrimaryWeapons-Pistol_1_Description";
		/// <summary>
		/// Each item has a Title key and a matching Description key with the same stem.
		/// </summary>
		public const string KNOCKBACK_PISTOL_1_TITLE = "PrimaryWeapons-Knockback_Pistol_1_Title";
		public const string KNOCKBACK_PISTOL_1_DESCRIPTION = "PrimaryWeapons-Knockback_Pistol_1_Description";
		public const string REVOLVER_1_TITLE = "PrimaryWeapons-Revolver_1_Title";
		public const string REVOLVER_1_DESCRIPTION = "PrimaryWeapons-Revolver_1_Description";
	}
	
	// -- Power Weapons ------------------------------
	public class POWER_WEAPONS
	{
		/// <summary>
		/// Keys in this class start with "PowerWeapons-", so they never collide with the
		/// PrimaryWeapons keys.
		/// </summary>
		public const string CATEGORY = "PowerWeapons";
		public const string POWER_WEAPONS_TITLE = "PowerWeapons-PowerWeapons_Title";
		/// <summary>
		/// Ten weapons each appear at tiers 1 and 2, and each tier has a title and a description,
		/// giving forty keys.
		/// </summary>
		public const string SMG_1_TITLE = "PowerWeapons-SMG_1_Title";
		public const string SMG_1_DESCRIPTION = "PowerWeapons-SMG_1_Description";
		public const string SMG_2_TITLE = "PowerWeapons-SMG_2_Title";
		public const string SMG_2_DESCRIPTION = "PowerWeapons-SMG_2_Description";
		public const string M16_1_TITLE = "PowerWeapons-M16_1_Title";
		public const string M16_1_DESCRIPTION = "PowerWeapons-M16_1_Description";
		public const string M16_2_TITLE = "PowerWeapons-M16_2_Title";
		public const string M16_2_DESCRIPTION = "PowerWeapons-M16_2_Description";
		/// <summary>
		/// The identifier splits SAWED_OFF into two words while the value writes SawedOff as one.
		/// LITTLE_PIGGY and FREEZE_RAY follow the same pattern.
		/// </summary>
		public const string SAWED_OFF_1_TITLE = "PowerWeapons-SawedOff_1_Title";
		public const string SAWED_OFF_1_DESCRIPTION = "PowerWeapons-SawedOff_1_Description";
		public const string SAWED_OFF_2_TITLE = "PowerWeapons-SawedOff_2_Title";
		public const string SAWED_OFF_2_DESCRIPTION = "PowerWeapons-SawedOff_2_Description";
		public const string SNIPER_1_TITLE = "PowerWeapons-Sniper_1_Title";
		public const string SNIPER_1_DESCRIPTION = "PowerWeapons-Sniper_1_Description";
		public const string SNIPER_2_TITLE = "PowerWeapons-Sniper_2_Title";
		public const string SNIPER_2_DESCRIPTION = "PowerWeapons-Sniper_2_Description";
		public const string LITTLE_PIGGY_1_TITLE = "PowerWeapons-LittlePiggy_1_Title";
		public const string LITTLE_PIGGY_1_DESCRIPTION = "PowerWeapons-LittlePiggy_1_Description";
		public const string LITTLE_PIGGY_2_TITLE = "PowerWeapons-LittlePiggy_2_Title";
		public const string LITTLE_PIGGY_2_DESCRIPTION = "PowerWeapons-LittlePiggy_2_Description";
		public const string RPG_1_TITLE = "PowerWeapons-RPG_1_Title";
		public const string RPG_1_DESCRIPTION = "PowerWeapons-RPG_1_Description";
		public const string RPG_2_TITLE = "PowerWeapons-RPG_2_Title";
		public const string RPG_2_DESCRIPTION = "PowerWeapons-RPG_2_Description";
		public const string CANNON_1_TITLE = "PowerWeapons-Cannon_1_Title";
		public const string CANNON_1_DESCRIPTION = "PowerWeapons-Cannon_1_Description";
		public const string CANNON_2_TITLE = "PowerWeapons-Cannon_2_Title";
		public const string CANNON_2_DESCRIPTION = "PowerWeapons-Cannon_2_Description";
		public const string BLUNDERBUSS_1_TITLE = "PowerWeapons-Blunderbuss_1_Title";
		public const string BLUNDERBUSS_1_DESCRIPTION = "PowerWeapons-Blunderbuss_1_Description";
		public const string BLUNDERBUSS_2_TITLE = "PowerWeapons-Blunderbuss_2_Title";
		public const string BLUNDERBUSS_2_DESCRIPTION = "PowerWeapons-Blunderbuss_2_Description";
		public const string FLAMETHROWER_1_TITLE = "PowerWeapons-Flamethrower_1_Title";
		public const string FLAMETHROWER_1_DESCRIPTION = "PowerWeapons-Flamethrower_1_Description";
		public const string FLAMETHROWER_2_TITLE = "PowerWeapons-Flamethrower_2_Title";
		public const string FLAMETHROWER_2_DESCRIPTION = "PowerWeapons-Flamethrower_2_Description";
		public const string FREEZE_RAY_1_TITLE = "PowerWeapons-FreezeRay_1_Title";
		public const string FREEZE_RAY_1_DESCRIPTION = "PowerWeapons-FreezeRay_1_Description";
		public const string FREEZE_RAY_2_TITLE = "PowerWeapons-FreezeRay_2_Title";
		public const string FREEZE_RAY_2_DESCRIPTION = "PowerWeapons-FreezeRay_2_Description";
		
		// GENERIC
		public const string MARK2 = "PowerWeapons-Mark2";
		public const string MARK3 = "PowerWeapons-Mark3";

	}
	
	// -- Gear ---------------------------------------
	public class GEAR
	{
		/// <summary>
		/// Gear keys start with "Gear-" and pair Title and Description in the weapon style.
		/// </summary>
		public const string CATEGORY = "Gear";
		public const string GEAR_TITLE = "Gear-Gear_Title";
		/// <summary>
		/// This key is distinct from GENERAL.TIME_REMAINING, even though the wording is similar.
		/// </summary>
		public const string GEAR_RENTAL_TIME_REMAINING = "Gear-GearRentalTimeRemaining";
		public const string SLIDE_KICK_TITLE = "Gear-SlideKick_Title";
		public const string SLIDE_KICK_DESCRIPTION = "Gear-SlideKick_Description";
		public const string GROUND_POUND_TITLE = "Gear-GroundPound_Title";
		public const string GROUND_POUND_DESCRIPTION = "Gear-GroundPound_Description";
		/// <summary>
		/// Titles and descriptions are interleaved here; the order of const declarations has no
		/// effect on their values.
		/// </summary>
		public const string DIAMONDS_TITLE = "Gear-Diamonds_Title";
		public const string RANK_BOOST_TITLE = "Gear-RankBoost_Title";
		public const string DIAMONDS_DESCRIPTION = "Gear-Diamonds_Description";
		public const string RANK_BOOST_DESCRIPTION = "Gear-RankBoost_Description";
		public const string MAGNETIC_TITLE = "Gear-Magnetic_Title";
		public const string MAGNETIC_DESCRIPTION = "Gear-Magnetic_Description";
		public const string MAJOR_TOM_TITLE = "Gear-MajorTom_Title";
		public const string MAJOR_TOM_DESCRIPTION = "Gear-MajorTom_Description";
		public const string HERMES_TITLE = "Gear-Hermes_Title";
		public const string HERMES_DESCRIPTION = "Gear-Hermes_Description";
	}
	
	// -- Powerups -----------------------------------
	public class POWERUPS
	{
		/// <summary>
		/// POWERUPS.REVIVE, REVIVE_TITLE and GENERAL.REVIVE_BTN are three different keys.
		/// </summary>
		public const string CATEGORY = "Powerups";
		public const string POWERUPS_TITLE = "Powerups-Powerups_Title";
		public const string CRATE_DELIVERY_TITLE = "Powerups-CrateDelivery_Title";
		public const string CRATE_DELIVERY_DESCRIPTION = "Powerups-CrateDelivery_Description";
		public const string REVIVE_TITLE = "Powerups-Revive_Title";
		public const string REVIVE_DESCRIPTION = "Powerups-Revive_Description";
		public const string REVIVE = "Powerups-Revive";
		public const string DA_BEAT_TITLE = "Powerups-DaBeat_Title";
		public const string DA_BEAT_DESCRIPTION = "Powerups-DaBeat_Description";
	}
	
	// -- Bank ---------------------------------------
	public class BANK
	{
		/// <summary>
		/// Bank keys start with "Bank-"; several names here reappear in DONATE with a different
		/// prefix.
		/// </summary>
		public const string CATEGORY = "Bank";
		public const string BANK_TITLE = "Bank-Bank_Title";
		public const string NOT_ENOUGH_HARD_CURRENCY = "Bank-NotEnoughHardCurrency";
		public const string BUY_HARD_CURRENCY = "Bank-BuyHardCurrency";
		/// <summary>
		/// Failure, waiting and success messages each come as a Title key plus a Description key.
		/// </summary>
		public const string PURCHASE_FAILED_TITLE = "Bank-PurchaseFailedTitle";
		public const string PURCHASE_FAILED_DESCRIPTION = "Bank-PurchaseFailedDescription";
		public const string PLEASE_WAIT_TITLE = "Bank-PleaseWaitTitle";
		public const string PLEASE_WAIT_DESCRIPTION = "Bank-PleaseWaitDescription";
		public const string PURCHASE_SUCCESSFUL_TITLE = "Bank-PurchaseSuccessfulTitle";
		public const string PURCHASE_SUCCESSFUL_DESCRIPTION = "Bank-PurchaseSuccessfulDescription";
		public const string OFFLINE_BUTTON_TEXT = "Bank-OfflineButtonText";
	}
	
	// -- Donate -------------------------------------
	public class DONATE
	{
		/// <summary>
		/// These member names match BANK's, but the "Donate-" prefix keeps every value distinct
		/// from the bank keys.
		/// </summary>
		public const string CATEGORY = "Donate";
		public const string DONATE_TITLE = "Donate-Donate_Title";
		public const string PURCHASE_FAILED_TITLE = "Donate-PurchaseFailedTitle";
		public const string PURCHASE_FAILED_DESCRIPTION = "Donate-PurchaseFailedDescription";
		public const string PURCHASE_SUCCESSFUL_TITLE = "Donate-PurchaseSuccessfulTitle";
		public const string PURCHASE_SUCCESSFUL_DESCRIPTION = "Donate-PurchaseSuccessfulDescription";
		public const string OFFLINE_BUTTON_TEXT = "Donate-OfflineButtonText";
	}
	
	// -- Leaderboards -------------------------------------
	public class LEADERBOARDS
	{
		/// <summary>
		/// LEADERBOARDS has its own offline key, named OFFLINE_TEXT rather than the
		/// OFFLINE_BUTTON_TEXT used by BANK and DONATE.
		/// </summary>
		public const string CATEGORY = "Leaderboards";
		public const string LEADERBOARDS_TITLE = "Leaderboards-Leaderboards_Title";
		public const string LEADERBOARDS_HEADER = "Leaderboards-Leaderboards_Header";
		public const string OFFLINE_TEXT = "Leaderboards-OfflineText";
	}
	
	// -- Thank You -------------------------------------
	public class THANK_YOU
	{
		/// <summary>
		/// Thank-you keys start with "ThankYou-".
		/// </summary>
		public const string CATEGORY = "ThankYou";
		public const string THANK_YOU_TITLE = "ThankYou-ThankYou_Title";
		public const string THANK_YOU_HEADER = "ThankYou-ThankYou_Header";
		/// <summary>
		/// Eleven keys, numbered 0 to 10, differ only in the trailing number. A key built by
		/// appending a number to the shared stem matches only inside that range.
		/// </summary>
		public const string THANK_YOU_THOUGHT_0 = "ThankYou-ThankYou_Thought_0";
		public const string THANK_YOU_THOUGHT_1 = "ThankYou-ThankYou_Thought_1";
		public const string THANK_YOU_THOUGHT_2 = "ThankYou-ThankYou_Thought_2";
		public const string THANK_YOU_THOUGHT_3 = "ThankYou-ThankYou_Thought_3";
		public const string THANK_YOU_THOUGHT_4 = "ThankYou-ThankYou_Thought_4";
		public const string THANK_YOU_THOUGHT_5 = "ThankYou-ThankYou_Thought_5";
		public const string THANK_YOU_THOUGHT_6 = "ThankYou-ThankYou_Thought_6";
		public const string THANK_YOU_THOUGHT_7 = "ThankYou-ThankYou_Thought_7";
		public const string THANK_YOU_THOUGHT_8 = "ThankYou-ThankYou_Thought_8";
		public const string THANK_YOU_THOUGHT_9 = "ThankYou-ThankYou_Thought_9";
		public const string THANK_YOU_THOUGHT_10 = "ThankYou-ThankYou_Thought_10";
	}
	
	// -- Tutorial -------------------------------------
	public class TUTORIALS
	{
		/// <summary>
		/// Tutorial keys start with "Tutorials-" and name the prompt in camel case after the
		/// hyphen.
		/// </summary>
		public const string CATEGORY = "Tutorials";
		public const string WELCOME_STORE = "Tutorials-WelcomeStore";
		public const string FIRST_EXTRA_MONEY = "Tutorials-FirstExtraMoney";
		public const string PURCHASE_COMPLETE = "Tutorials-PurchaseComplete";
		
		public const string CRATE_WEAPON_USE_DESCRIPTION = "Tutorials-CrateWeaponUseDescription";
		/// <summary>
		/// The value's spelling is part of the key, so changing its letters changes the lookup.
		/// </summary>
		public const string SHOOT_EXPLAINATION_MARK = "Tutorials-ShootExplainationMark";
		public const string SHOOT_THE_ROBOTS = "Tutorials-ShootTheRobots";
		public const string TAP_TO_JUMP = "Tutorials-TapToJump";
		public const string WATCH_OUT = "Tutorials-WatchOut";
		public const string SWIPE_TO_CHANGE_LANES = "Tutorials-SwipeToChangeLanes";
		
		/// <summary>
		/// Tutorial pairs end in Title and Desc, not the Description used by the weapon and gear
		/// keys.
		/// </summary>
		public const string SELECT_A_CATEGORY_TITLE = "Tutorials-SelectACategoryTitle";
		public const string SELECT_A_CATEGORY_DESC = "Tutorials-SelectACategoryDesc";
		public const string SELECT_A_SMG_TITLE = "Tutorials-SelectASMGTitle";
		public const string SELECT_A_SMG_DESC = "Tutorials-SelectASMGDesc";
		public const string BUY_THE_SMG_TITLE = "Tutorials-BuyTheSMGTitle";
		public const string BUY_THE_SMG_DESC = "Tutorials-BuyTheSMGDesc";
		public const string CONTINUE_SHOPPING_TITLE = "Tutorials-ContinueShoppingTitle";
		public const string CONTINUE_SHOPPING_DESC = "Tutorials-ContinueShoppingDesc";
	}
	
	// -- Credits -------------------------------------

	public class CREDITS {
		/// <summary>
		/// This class's keys start with "Credits-", unlike GENERAL.CREDITS, which starts with
		/// "General-".
		/// </summary>
		public const string CATEGORY = "Credits";
		
		/// <summary>
		/// This title key is just TITLE, without the section-name repeat that other sections use.
		/// </summary>
		public const string TITLE = "Credits-Title";
		/// <summary>
		/// Headers run from 1 to 12, but 7 is split into 7a, 7b and 7c, so there is no plain
		/// Header7 key.
		/// </summary>
		public const string HEADER1 = "Credits-Header1";
		public const string HEADER2 = "Credits-Header2";
		public const string HEADER3 = "Credits-Header3";
		public const string HEADER4 = "Credits-Header4";
		public const string HEADER5 = "Credits-Header5";
		public const string HEADER6 = "Credits-Header6";
		/// <summary>
		/// The value uses a lowercase letter suffix while the identifier uses an uppercase one;
		/// only the value is looked up.
		/// </summary>
		public const string HEADER7A = "Credits-Header7a";
		public const string HEADER7B = "Credits-Header7b";
		public const string HEADER7C = "Credits-Header7c";
		public const string HEADER8 = "Credits-Header8";
		public const string HEADER9 = "Credits-Header9";
		public const string HEADER10 = "Credits-Header10";
		public const string HEADER11 = "Credits-Header11";
		public const string HEADER12 = "Credits-Header12";
	}
}
