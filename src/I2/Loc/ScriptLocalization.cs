/*
 * Each static property returns the localized text for one term by passing a literal key, spelled
 * the same as the property name, to Get. Get forwards every argument unchanged to
 * LocalizationManager.GetTranslation. The class stores nothing, so each property read calls the
 * manager again rather than reusing an earlier result. Term keys are plain strings, so a key that
 * is misspelled or missing from the localization data is not caught at compile time; it only shows
 * up when the property is read.
 */
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// Parameters map one-to-one and in order onto GetTranslation's arguments, so any change to
		/// that signature has to be mirrored here. The defaults used by the properties are: RTL
		/// fixing on, a line length of 0, RTL numbers ignored, parameters not applied, no parameter
		/// root and no language override.
		/// </summary>
		public static string Get(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage=null){return LocalizationManager.GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);}
		/// <summary>
		/// Every property uses Get's defaults, so callers that need parameters applied, a parameter
		/// root or another language must call Get directly with the term string.
		/// </summary>
		public static string Unlock_Button{ get { return Get("Unlock_Button"); } }
		public static string Buy_Button{ get { return Get("Buy_Button"); } }
		public static string Piniat_Time_Text{ get { return Get("Piniat_Time_Text"); } }
		public static string Bonus_building_earnings{ get { return Get("Bonus_building_earnings"); } }
		public static string Bonus_chance_for_crystals{ get { return Get("Bonus_chance_for_crystals"); } }
		public static string Bonus_lower_building_upgrades_prices{ get { return Get("Bonus_lower_building_upgrades_prices"); } }
		public static string Bonus_lower_unlock_world_prices{ get { return Get("Bonus_lower_unlock_world_prices"); } }
		public static string Bonus_more_Tap_money{ get { return Get("Bonus_more_Tap_money"); } }
		public static string Bonus_more_crystals_from_crates{ get { return Get("Bonus_more_crystals_from_crates"); } }
		public static string Bonus_more_money_from_crates{ get { return Get("Bonus_more_money_from_crates"); } }
		public static string Bonus_more_prestige_points{ get { return Get("Bonus_more_prestige_points"); } }
		public static string Bonus_rare_cards_from_crates{ get { return Get("Bonus_rare_cards_from_crates"); } }
		public static string Prestige_faster_earning1{ get { return Get("Prestige_faster_earning1"); } }
		public static string Prestige_more_Tap_money1{ get { return Get("Prestige_more_Tap_money1"); } }
		public static string Prestige_more_Tap_money2{ get { return Get("Prestige_more_Tap_money2"); } }
		public static string Prestige_more_money_buildings1{ get { return Get("Prestige_more_money_buildings1"); } }
		public static string Prestige_more_money_buildings2{ get { return Get("Prestige_more_money_buildings2"); } }
		public static string Prestige_more_prestige_points{ get { return Get("Prestige_more_prestige_points"); } }
		public static string Prestige_faster_earning2{ get { return Get("Prestige_faster_earning2"); } }
		public static string Prestige_lower_upgrade_price{ get { return Get("Prestige_lower_upgrade_price"); } }
		public static string Prestige_more_earnings_World{ get { return Get("Prestige_more_earnings_World"); } }
		public static string Prestige_more_money_building{ get { return Get("Prestige_more_money_building"); } }
		/// <summary>
		/// The profile terms are independent keys: the in-progress, success and error labels are
		/// fetched separately, and the caller picks which one to read.
		/// </summary>
		public static string Profile_Load{ get { return Get("Profile_Load"); } }
		public static string Profile_Loading{ get { return Get("Profile_Loading"); } }
		public static string Profile_Save{ get { return Get("Profile_Save"); } }
		public static string Profile_Saving{ get { return Get("Profile_Saving"); } }
		public static string Profile_Error{ get { return Get("Profile_Error"); } }
		public static string Profile_Success{ get { return Get("Profile_Success"); } }
		public static string Profile_Error_Loading{ get { return Get("Profile_Error_Loading"); } }
		public static string Bonus_Ad_More_Money{ get { return Get("Bonus_Ad_More_Money"); } }
		public static string Prestige_Unlock_World{ get { return Get("Prestige_Unlock_World"); } }
		public static string Card_Description_Card{ get { return Get("Card_Description_Card"); } }
		/// <summary>
		/// The returned text is whatever the manager gives at the moment of the read, so a
		/// notification built from these strings keeps that text even if the language changes
		/// later.
		/// </summary>
		public static string Notification_Message_Piniat{ get { return Get("Notification_Message_Piniat"); } }
		public static string Notification_Title_Piniat{ get { return Get("Notification_Title_Piniat"); } }
		public static string Prestige_lower_upgrade_price_World{ get { return Get("Prestige_lower_upgrade_price_World"); } }
		public static string Prestige_lower_upgrade_price_Building{ get { return Get("Prestige_lower_upgrade_price_Building"); } }
		public static string Prestige_faster_earnings_World{ get { return Get("Prestige_faster_earnings_World"); } }
		public static string Prestige_faster_earnings_Building{ get { return Get("Prestige_faster_earnings_Building"); } }
		public static string Prestige_more_tap_money_World{ get { return Get("Prestige_more_tap_money_World"); } }
		public static string Donus_bonus_instant_money{ get { return Get("Donus_bonus_instant_money"); } }
		public static string Donut_bonus_higher_chance{ get { return Get("Donut_bonus_higher_chance"); } }
		public static string Donut_bonus_more_earnings{ get { return Get("Donut_bonus_more_earnings"); } }
		public static string Donut_bonus_stronger_taps{ get { return Get("Donut_bonus_stronger_taps"); } }
		public static string Max{ get { return Get("Max"); } }
	}
}
