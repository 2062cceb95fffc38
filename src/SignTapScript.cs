/*
 * Plays this sign's animation whenever the game's active world changes to the world equal to its
 * id, and plays the animation and a sound when it is touched. The first touch of any sign also
 * sends one analytics event.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Animator))]
class SignTapScript : TouchController
{

    public int id;
    private BoxCollider2D box;
    private Animator animSign;

    public AudioSource sound;
    /// <summary>
    /// Static, so every sign shares it and only the first tap among all of them sends SignEvent.
    /// </summary>
    public static bool firstTapSign = false;
    private int lastWorld;

    private void AnimationSignPlay()
    {
        animSign.Play(0);
    }
    private void Start()
    {
        box = GetComponent<BoxCollider2D>();
        animSign = GetComponent<Animator>();
    }

    private void Update()
    {
        TouchInput(box);
        // lastWorld starts at 0, so the first frame with a nonzero active world counts as a
        // change; the 0.3 s delay goes through Invoke by method name.
        if (lastWorld != GM.instance.activeWorld)
        {
            lastWorld = GM.instance.activeWorld;
            if (id == GM.instance.activeWorld)
            {
                Invoke("AnimationSignPlay", 0.3f);
            }
        }
    }

    protected void OnFirstTouchEnded()
    {
        AnimationSignPlay();
        sound.Play();

        if (!firstTapSign)
        {
            firstTapSign = true;
            AnalyticsController.SignEvent();
        }
    }
}
