// The cards: getting a card, putting it in a slot, its bonus on the buildings and taps, and the older
// two-chest shop and drag-and-drop slots on the same data.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from seed 6 and its card and
    /// shop rolls repeat run to run.
    /// </summary>
    public CardsTests() { UnityEngine.Random.InitState(6); }

    /// <summary>
    /// Parts of error messages that count as coming from the card and old-shop code; NoErrorsOfMine
    /// fails on any of them.
    /// </summary>
    private static readonly string[] Mine = { "Karty", "Karta", "Slot", "TouchDrag", "DragHandler", "Skrzynka.", "ShowKarta", "CardSlot1" };

    /// <summary>A new game with the tutorial switched off from the cheats panel, so the cards button is free.</summary>
    private static GameDriver NewGame()
    {
        GameDriver game = GameDriver.NewGame();
        game.Do("click UI/Cheats/TutorialOff");
        return game;
    }

    private static void NoErrorsOfMine()
    {
        Assert.DoesNotContain(Engine.Errors, e => Mine.Any(e.Contains));
    }

    private static Card Data(int id)
    {
        // Reads the card's record from the "Karty" data. Single throws if the id is missing or
        // repeated.
        return KartaContainer.Load("Karty").cards_.Single(c => c.id == id);
    }

    /// <summary>The first-run tutorial as a player goes through it, up to the free crate it opens.</summary>
    private static void PlayTheTutorialToItsCrate(GameDriver game)
    {
        BuyFirstBuilding(game);
        game.Do("click World 1/Obiekt1/Upgrade");
        // Taps while the tutorial stays on step "3", at most 60 times, so the loop ends as soon as
        // the step moves on.
        for (int i = 0; i < 60 && TutorialScript.instance.tutorialID == "3"; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
        }
        foreach (string command in new[] { "wait 1", "click UI/AchievementsButton", "click UI/Achievements/Row0/Claim", "click UI/Achievements/Close",
            "click UI/CratesButton", "click UI/Crates/Free/Claim", "click UI/Crates/Open", "wait 1", "tap UI/Crates/Carousel/Left", "wait 1",
            "tap UI/Crates/Carousel/Middle", "wait 3" })
        {
            // Every step must answer "", so the test stops at the first command that did not go
            // through.
            Assert.Equal("", game.Do(command));
        }
    }

    /// <summary>Taps in world 1 until the first building ($5) can be bought, and buys it.</summary>
    private static void BuyFirstBuilding(GameDriver game)
    {
        // Taps until there is $5 for the first building, at most 40 times.
        for (int i = 0; i < 40 && GM.instance.AllMoney < 5; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
        }
        game.Do("click World 1/Buy1");
        game.Do("wait 2");
    }

    private static TapController Tap(int world)
    {
        // Tapowania is indexed from 0 while worlds are numbered from 1, so world 1 is entry 0.
        return GM.instance.Tapowania[world - 1].GetComponent<TapController>();
    }

    [Fact]
    public void TheTutorialCrateGivesCardZeroShownWithItsDescriptionAndIcons()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PlayTheTutorialToItsCrate(game);
            Assert.Equal(0, GM.instance.lastAddCard);
            Assert.Equal(new[] { 0 }, SaveLoad.instance.idKartOtrzymanych);
            Assert.NotNull(Engine.Find("UI/Cards/List/Karta0"));
            Assert.Equal("x2 money", game.Text("UI/Crates/Carousel/Reward/Card/Description"));
            Image world = Engine.Find("UI/Crates/Carousel/Reward/Card/World").GetComponent<Image>();
            Assert.True(world.enabled);
            // Assert.Same checks that the reward shows the controller's own first world icon, not
            // a copy. The Building icon stays off because card 0 covers every building.
            Assert.Same(KartyController.instance.worldIcons[0], world.sprite);
            Assert.False(Engine.Find("UI/Crates/Carousel/Reward/Card/Building").GetComponent<Image>().enabled);
            for (int quality = 1; quality <= 4; quality++)
            {
                // Each call must add a card of exactly that quality and put it in the list. Four
                // calls plus card 0 make the 5 ids checked below.
                KartyController.instance.GetCardQualityRandom(quality);
                Assert.Equal(quality, Data(GM.instance.lastAddCard).quality);
                Assert.NotNull(Engine.Find("UI/Cards/List/Karta" + GM.instance.lastAddCard));
            }
            Assert.Equal(5, SaveLoad.instance.idKartOtrzymanych.Count);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void ATappedCardGoesInTheTappedSlotSwapsWithTheOneThereAndStaysAfterARestart()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PlayTheTutorialToItsCrate(game);
            game.Do("click UI/Crates/Carousel/Reward/Close");
            game.Do("click UI/Crates/Close");
            game.Do("click UI/CardsButton");
            game.Do("tap UI/Cards/List/Karta0");
            game.Do("tap UI/Cards/Slot1");
            Assert.Equal(0, KartyController.instance.cardIdInSlot1);
            // While a card sits in a slot, its list entry is hidden.
            Assert.False(Engine.Find("UI/Cards/List/Karta0").activeSelf);
            Assert.Equal("x2 money", game.Text("UI/Cards/Slot1/opis"));
            Assert.Equal("Więcej złota", game.Text("UI/Cards/Slot1/nazwa"));
            Assert.False(TutorialScript.instance.tutorial);
            // The cheat gives the other cards, such as Karta94, used next.
            game.Do("click UI/Cheats/Cards");
            game.Do("tap UI/Cards/Slot1");
            // Here the slot is tapped first and the card second; the other order also places the
            // card.
            game.Do("tap UI/Cards/List/Karta94");
            Assert.Equal(94, KartyController.instance.cardIdInSlot1);
            // The swapped-out card 0 goes back to the list and shows again.
            Assert.True(Engine.Find("UI/Cards/List/Karta0").activeSelf);
            Assert.Equal("Upgrades 30% cheaper", game.Text("UI/Cards/Slot1/opis"));
            game.Do("tap UI/Cards/List/Karta0");
            game.Do("tap UI/Cards/Slot2");
            // Card 0 went to slot 2, so slot 3 stays empty at -1.
            Assert.Equal(-1, KartyController.instance.cardIdInSlot3);
            NoErrorsOfMine();
            using (GameDriver again = game.Restart())
            {
                KartyController karty = KartyController.instance;
                // After the restart the slot ids come back from the save, and their effects are
                // applied again: card 94's 0.7 on buildings[19] and card 0's 2x on buildings[0].
                Assert.Equal(new[] { 94, 0, -1 }, new[] { karty.cardIdInSlot1, karty.cardIdInSlot2, karty.cardIdInSlot3 });
                Assert.Equal(94, karty.cardsInSlots[0].GetComponent<KartaDane>().id);
                Assert.Equal(0.7f, GM.instance.buildings[19].taniejUlepsz);
                Assert.Equal(2f, GM.instance.buildings[0].wiecejZlota);
            }
        }
    }

    [Fact]
    public void ASlottedCardRaisesTheBuildingsOfItsWorldAndTypeAndTakingItOutRestoresThem()
    {
        using (GameDriver game = NewGame())
        {
            BuyFirstBuilding(game);
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            // GetCard adds cards directly, without crates or the shop.
            KartyController.instance.GetCard(1);
            KartyController.instance.GetCard(25);
            game.Do("click UI/CardsButton");
            game.Do("tap UI/Cards/List/Karta1");
            game.Do("tap UI/Cards/Slot1");
            game.Do("click UI/Cards/Close");
            // $5 × 1.5 = 7.5, shown as "$8". Card 1 reaches only buildings[0], so buildings[1] and
            // [4] stay at 1.
            Assert.Equal("$8", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Equal(1f, GM.instance.buildings[1].wiecejZlota);
            Assert.Equal(1f, GM.instance.buildings[4].wiecejZlota);
            game.Do("click UI/CardsButton");
            game.Do("tap UI/Cards/Slot1");
            game.Do("tap UI/Cards/List/Karta25");
            game.Do("click UI/Cards/Close");
            // Swapping card 1 for card 25 removes its 1.5, so income is back to $5, and card 25
            // sets its 1.5 on buildings[11].
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Equal(1.5f, GM.instance.buildings[11].wiecejZlota);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void SpeedDiscountAndTapCardsReachOnlyTheirTargets()
    {
        using (GameDriver game = NewGame())
        {
            BuyFirstBuilding(game);
            Assert.Equal("$6", game.Text("World 1/Obiekt1/Upgrade/Text").Trim());
            foreach (int id in new[] { 100, 94, 45 }) KartyController.instance.GetCard(id);
            game.Do("click UI/CardsButton");
            for (int slot = 1; slot <= 3; slot++)
            {
                game.Do("tap UI/Cards/List/Karta" + new[] { 100, 94, 45 }[slot - 1]);
                game.Do("tap UI/Cards/Slot" + slot);
            }
            Assert.Equal("Cycle 50% shorter", game.Text("UI/Cards/Slot1/opis"));
            game.Do("click UI/Cards/Close");
            // A 1 s cycle made twice as fast pays twice a cycle; the upgrade costs 30% less.
            Assert.Equal("$10", game.Text("World 1/Obiekt1/Income").Trim());
            // $6 × 0.7 = 4.2, shown as "$4".
            Assert.Equal("$4", game.Text("World 1/Obiekt1/Upgrade/Text").Trim());
            // A tap card of world 1 is for the tap spot of world 1 (TapController.ID 0) only.
            Assert.Equal(new[] { 2f, 1f, 1f, 1f, 1f }, Enumerable.Range(1, 5).Select(w => Tap(w).wiecejZlota));
            KartyController.instance.GetCard(89);
            KartyController.instance.GetCard(46);
            game.Do("click UI/CardsButton");
            game.Do("tap UI/Cards/Slot3");
            game.Do("tap UI/Cards/List/Karta89");
            Assert.Equal("+1 crystal per tap", game.Text("UI/Cards/Slot3/opis"));
            game.Do("tap UI/Cards/Slot2");
            game.Do("tap UI/Cards/List/Karta46");
            game.Do("click UI/Cards/Close");
            // Card 89 replaced card 45 in slot 3 and card 46 replaced card 94 in slot 2. Only
            // world 3's tap spot gets 2 crystals a tap.
            Assert.Equal(new[] { 1, 1, 2, 1, 1 }, Enumerable.Range(1, 5).Select(w => Tap(w).ileKrysztalTap));
            // Card 45, the world-1 tap card behind the 2f above, left its slot, so the tap spot is
            // back to 1.
            Assert.Equal(1f, Tap(1).wiecejZlota);
            Assert.Equal(1.5f, Tap(1).szansaNaKrysztalKarta);
            // Card 94 is out of its slot, so the first building's upgrade discount is back to 1.
            Assert.Equal(1f, GM.instance.buildings[0].taniejUlepsz);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void TheOldShopPaysItsGoldAndCrystalRolls()
    {
        using (GameDriver game = NewGame())
        {
            game.Do("click UI/Cheats/Crystals");
            int crystals = GM.instance.AllCrystals;
            List<string> rolls = new List<string>();
            for (int i = 0; i < 30; i++)
            {
                // The reward panel is closed before each buy; the close click is also sent on the
                // first pass.
                game.Do("click UI/Shop/Reward/Close");
                game.Do("click UI/Shop/Buy1");
                rolls.Add(game.Text("UI/Shop/Reward/Text").Replace("Otrzymałeś: \n", ""));
            }
            // The game has no building yet, so money comes only from the "100 $" and "500 $"
            // rolls; ToString matches their sum as text.
            Assert.Equal(rolls.Count(r => r == "100 $") * 100 + rolls.Count(r => r == "500 $") * 500 + "", GM.instance.AllMoney.ToString());
            // Each buy costs 10 crystals, and each "5 AD" roll gives 5 back.
            Assert.Equal(crystals - 30 * 10 + rolls.Count(r => r == "5 AD") * 5, GM.instance.AllCrystals);
            // With seed 6, 30 buys include at least one roll of each kind.
            Assert.Contains("500 $", rolls);
            Assert.Contains("5 AD", rolls);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void TheOldShopGivesACardOfTheDataAndTheDragSlotsApplyAndSwapIt()
    {
        using (GameDriver game = NewGame())
        {
            BuyFirstBuilding(game);
            game.Do("click UI/Cheats/Crystals");
            // Buys until the reward is a card, at most 200 times. The ?? "" covers Text giving
            // null before the first reward.
            for (int i = 0; i < 200 && !(game.Text("UI/Shop/Reward/Text") ?? "").Contains("KARTE"); i++)
            {
                game.Do("click UI/Shop/Reward/Close");
                game.Do("click UI/Shop/Buy1");
            }
            // Single requires that exactly one card was won.
            int id = SaveLoad.instance.idKartOtrzymanych.Single();
            Assert.InRange(id, 1, 28);
            // The card's name is followed by "Quality: " with no separator between them.
            Assert.Equal("Otrzymałeś: \nKARTE\n" + Data(id).name + "Quality: " + Data(id).quality, game.Text("UI/Shop/Reward/Text"));

            game.Do("click UI/Cheats/Cards");
            game.Do("drag UI/Cards/List/Karta1 UI/Cards/Panel1");
            game.Do("wait 1");
            game.Do("click World 1/Obiekt1/Upgrade");
            game.Do("wait 2");
            Assert.Equal("$15", game.Text("World 1/Obiekt1/Income").Trim()); // level 2 ($10) x1.5
            // The dragged list object itself becomes the first active card.
            Assert.Equal("Karta1", GM.instance.AktywneKarty[0].name);
            // The ShowKarta1 preview takes the sprite whose name matches the card id.
            Assert.Equal("1", Engine.Find("UI/Cards/ShowKarta1").GetComponent<Image>().sprite.name);
            Assert.Equal(1.5f, GM.instance.buildings[0].wiecejZlota);
            Assert.Equal(1f, GM.instance.buildings[1].wiecejZlota);
            // Dropping card 94 on the occupied panel sends card 1 back to the list, undoes its 1.5
            // and applies the 0.7 discount.
            game.Do("drag UI/Cards/List/Karta94 UI/Cards/Panel1");
            game.Do("wait 1");
            Assert.NotNull(Engine.Find("UI/Cards/List/Karta1"));
            Assert.Equal(1f, GM.instance.buildings[0].wiecejZlota);
            Assert.Equal(0.7f, GM.instance.buildings[0].taniejUlepsz);
            // Taken off, the discount card gives the buildings their full price back.
            game.Do("drag UI/Cards/Panel1/Karta94 UI/Cards");
            game.Do("wait 1");
            Assert.Equal(1f, GM.instance.buildings[0].taniejUlepsz);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void AWorldCardOnADragPanelDoublesItsWorldsBuildingsAndTapAndTheListTakesItBack()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PlayTheTutorialToItsCrate(game);
            game.Do("click UI/Crates/Carousel/Reward/Close");
            game.Do("click UI/Crates/Close");
            game.Do("click UI/Cheats/Cards");
            game.Do("drag UI/Cards/List/Karta56 UI/Cards/Panel2"); // world 3, all buildings: finds "World 3"
            game.Do("drag UI/Cards/List/Karta0 UI/Cards/Panel1"); // "Więcej złota" x2, world 1, all buildings
            game.Do("wait 1");
            game.Do("click World 1/Obiekt1/Upgrade");
            Assert.Equal("$30", game.Text("World 1/Obiekt1/Income").Trim()); // level 3 ($15) x2
            Assert.Equal(2f, Tap(1).wiecejZlota);
            game.Do("drag UI/Cards/Panel1/Karta0 UI/Cards");
            game.Do("wait 1");
            game.Do("click World 1/Obiekt1/Upgrade");
            Assert.NotNull(Engine.Find("UI/Cards/List/Karta0"));
            // Dragging the card back to the list empties its active-card entry.
            Assert.Null(GM.instance.AktywneKarty[0]);
            Assert.Equal("$20", game.Text("World 1/Obiekt1/Income").Trim()); // level 4 ($20) x1
            // The tap spot's 2x from card 0 is gone as well.
            Assert.Equal(1f, Tap(1).wiecejZlota);
            NoErrorsOfMine();
        }
    }
}
