using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom analytics events. Each method is one event; the arguments of the call
/// go out as the event's parameters.
/// </summary>
public static class AnalyticsController
{
    private static void Send(string eventName, Dictionary<string, object> parameters = null)
    {
        Analytics.CustomEvent(eventName, parameters);
    }

    /// <summary>action: "Clicked_on_bonus_ad" or "Watched_bonus_ad".</summary>
    public static void AdsBonusEvent(string action)
    {
        Send("Ads_bonus", new Dictionary<string, object> { { "action", action } });
    }

    /// <summary>action: "Clicked_on_piniat_ad" or "Watched_piniat_ad".</summary>
    public static void AdsPiniatEvent(string action)
    {
        Send("Ads_piniat", new Dictionary<string, object> { { "action", action } });
    }

    /// <summary>count: how many of this bonus were bought so far (0 for instant money).</summary>
    public static void BonusBoughtEvent(string bonus, int count)
    {
        Send("Bonus_bought", new Dictionary<string, object> { { "bonus", bonus }, { "count", count } });
    }

    /// <summary>Crystals bought while the bonus window is open.</summary>
    public static void BonusCrystalsBuyEvent()
    {
        Send("Bonus_crystals_buy");
    }

    /// <summary>The cards panel opened for the first time.</summary>
    public static void CardsPanelEvent()
    {
        Send("Cards_panel");
    }

    public static void CrateBuyEvent(string crate, int count)
    {
        Send("Crate_buy", new Dictionary<string, object> { { "crate", crate }, { "count", count } });
    }

    public static void CrateFreeEvent(int count)
    {
        Send("Crate_free", new Dictionary<string, object> { { "count", count } });
    }

    public static void CrateOpenEvent(string crate, int count)
    {
        Send("Crate_open", new Dictionary<string, object> { { "crate", crate }, { "count", count } });
    }

    /// <summary>Crystals bought from the crystal shop.</summary>
    public static void CrystalsBuyEvent()
    {
        Send("Crystals_buy");
    }

    /// <summary>source: "Tap", "Chest" or "Daily_login".</summary>
    public static void CrystalsGainEvent(string source, int amount)
    {
        Send("Crystals_gain", new Dictionary<string, object> { { "source", source }, { "amount", amount } });
    }

    public static void DonutEvent()
    {
        Send("Donut");
    }

    /// <summary>Sent once, on the fourth hold-to-upgrade.</summary>
    public static void HoldEvent()
    {
        Send("Hold");
    }

    public static void MilestoneEvent()
    {
        Send("Milestone");
    }

    public static void PermanentPiniatEvent(int count)
    {
        Send("Permanent_piniat", new Dictionary<string, object> { { "count", count } });
    }

    public static void PetAvatarEvent(string avatar)
    {
        Send("Pet_avatar", new Dictionary<string, object> { { "avatar", avatar } });
    }

    /// <summary>count: prestiges made so far.</summary>
    public static void PrestigeEvent(double count)
    {
        Send("Prestige", new Dictionary<string, object> { { "count", count } });
    }

    public static void PromoBonusEvent(string bonus)
    {
        Send("Promo_bonus", new Dictionary<string, object> { { "bonus", bonus } });
    }

    /// <summary>The sign was tapped for the first time.</summary>
    public static void SignEvent()
    {
        Send("Sign");
    }

    public static void TemporaryPiniatEvent(int count)
    {
        Send("Temporary_piniat", new Dictionary<string, object> { { "count", count } });
    }

    public static void TreatEvent(int amount)
    {
        Send("Treat", new Dictionary<string, object> { { "amount", amount } });
    }

    /// <summary>world: the land's world number, 2 to 5.</summary>
    public static void UnlockingLandEvent(int world)
    {
        Send("Unlocking_land", new Dictionary<string, object> { { "world", world } });
    }

    /// <summary>
    /// Sent once per 100 taps. tapId is the tap spot's ID, which counts worlds from 0.
    /// </summary>
    public static void WorldTapEvent(int tapId)
    {
        Send("World_tap", new Dictionary<string, object> { { "world", tapId + 1 } });
    }
}
