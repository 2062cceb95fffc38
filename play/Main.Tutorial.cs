// The Main scene's tutorial, as the scene held it (see Main.cs): the guiding hands (animators shown while a step
// plays, UI/Tutorial/Hand...) and, once every area is built (LinkTutorial, last), the real buttons of the scene
// that the steps lock and unlock, with the steps that the inspector put on those buttons' onClick.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    private static TutorialScript tutorial;

    private static void BuildTutorial()
    {
        GameObject go = Obj("Tutorial", ui);
        tutorial = Add<TutorialScript>(go);
        tutorial.animTut = TutorialHand(go, "Hand");
        tutorial.animTutAchievement = TutorialHand(go, "HandAchievement");
        tutorial.animTutCrates = TutorialHand(go, "HandCrates");
        tutorial.animTutCards = TutorialHand(go, "HandCards");
        tutorial.animTutPiniat = TutorialHand(go, "HandPiniat");
        tutorial.animTutPrestige = TutorialHand(go, "HandPrestige");
        // The world's decoration particles, hidden while a step plays.
        tutorial.particles = new ParticleSystem[2];
        for (int i = 0; i < tutorial.particles.Length; i++)
        {
            GameObject particle = Obj("Particles" + (i + 1), gm.Worlds[0]);
            particle.AddComponent<Renderer>();
            tutorial.particles[i] = particle.AddComponent<ParticleSystem>();
        }
    }

    private static Animator TutorialHand(GameObject parent, string name)
    {
        return Obj(name, parent, false).AddComponent<Animator>();
    }

    /// <summary>Runs after every area is built: the buttons are the ones the other areas made.</summary>
    private static void LinkTutorial()
    {
        tutorial.tapButton = Engine.Find("World 1/TapHolder/Tap1");
        tutorial.upgradeButton = TutorialButton("World 1/Obiekt1/Upgrade");
        tutorial.rewardsButton = gm.Achievements.GetComponent<Button>();
        tutorial.closeRewards = TutorialButton("UI/Achievements/Close");
        tutorial.optionsButton = TutorialButton("UI/OptionsButton");
        tutorial.cratessButton = gm.Crates?.GetComponent<Button>();
        tutorial.prestigeButton = gm.Prestige?.GetComponent<Button>();
        tutorial.bonusesButton = gm.Bonus?.GetComponent<Button>();
        tutorial.piniatButton = gm.Piniats?.GetComponent<Button>();
        tutorial.crystalsButton = TutorialButton("UI/CrystalsButton");
        tutorial.cardsButton = TutorialButton("UI/CardsButton");
        tutorial.cardPanel = Engine.Find("UI/Cards");
        tutorial.closeCards = TutorialButton("UI/Cards/Close");
        tutorial.closeCrates = TutorialButton("UI/Crates/Close");
        tutorial.closeTapCrates = TutorialButton("UI/Crates/Carousel/Close");
        tutorial.openCrates = TutorialButton("UI/Crates/Open");
        tutorial.closePiniat = TutorialButton("UI/Piniats/Close");
        tutorial.closePrestige = TutorialButton("UI/Prestige/Window/Close");

        // The steps the buttons move on (each step checks that it is its turn).
        TutorialOn(tutorial.rewardsButton, tutorial.Tutorial4b);
        TutorialOn(TutorialButton("UI/Achievements/Row0/Claim"), tutorial.Tutorial4c);
        TutorialOn(tutorial.closeRewards, tutorial.Tutorial5);
        TutorialOn(tutorial.cratessButton, tutorial.Tutorial5b);
        TutorialOn(tutorial.closeCrates, tutorial.Tutorial6);
        TutorialOn(tutorial.piniatButton, tutorial.TutorialPiniatBuy);
        TutorialOn(tutorial.prestigeButton, tutorial.TutorialPrestigeDone);
        TutorialOn(TutorialButton("UI/Prestige/Window/Get/Prestige"), tutorial.TutorialPrestigeStop);
    }

    /// <summary>The Button at that path; null while the area that makes it has not built it.</summary>
    private static Button TutorialButton(string path)
    {
        return Engine.Find(path)?.GetComponent<Button>();
    }

    private static void TutorialOn(Button button, UnityAction step)
    {
        button?.onClick.AddListener(step);
    }
}
