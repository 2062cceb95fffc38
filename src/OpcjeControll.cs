/*
 * Drives the options pop-up and the sound and music buttons. It opens or hides the panel through
 * animator triggers and keeps the listener volume, the music volume and the button sprites in step
 * with the levels stored on GM. It reads those stored levels once, a second after Start, and
 * writes them back on each button press.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpcjeControll : MonoBehaviour
{
    public Animator anim;
    private bool pressed = false;
    public static OpcjeControll instance { get; private set; }
    public bool activeMusic = false;
    public int sound;
    public int test;

    /// <summary>
    /// Alternates on each call: the first shows the backdrop and plays PopUp, and the next plays
    /// Hide without deactivating the backdrop.
    /// </summary>
    public void Opcje()
    {
        if (!pressed)
        {
            tlo.SetActive(true);
            anim.SetTrigger("PopUp");
            pressed = true;
        }
        else
        {
            anim.SetTrigger("Hide");
            pressed = false;
        }
    }
    public GameObject tlo;

    void InActive()
    {
        tlo.SetActive(false);
    }
    public AudioSource music;

    /// <summary>
    /// Sound levels map 0 to silent, 1 to 0.45 and 2 to full volume; any other stored value leaves
    /// the volume and sprite unchanged.
    /// </summary>
    void CheckSounds()
    {
        sound = GM.instance.soundVolume;
        activeMusic = GM.instance.musicActive;
        switch (sound)
        {
            case 0:
                AudioListener.volume = 0;
                soundButton.GetComponent<Image>().sprite = soundOff;
                break;
            case 2:
                AudioListener.volume = 1;
                soundButton.GetComponent<Image>().sprite = soundMax;
                break;
            case 1:
                AudioListener.volume = 0.45F;
                soundButton.GetComponent<Image>().sprite = soundMin;
                break;
        }

        if (activeMusic)
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
            music.volume = 0.2F;
        }
        else
        {
            
            musicButton.GetComponent<Image>().sprite = musicOff;
            music.volume = 0F;
        }
    }

    // Use this for initialization
    void Start()
    {
        Invoke("CheckSounds", 1f);
        tlo.SetActive(false);
    }
    public Animator profil;
    public Animator profilBlur;
    public void PopUpProfil()
    {
        profil.SetTrigger("Pop");
        profilBlur.SetTrigger("Blur");
        ProfilControll.Instance.CheckAllStats();
        // Both flags are flipped rather than set, so open and close calls must alternate to stay
        // in step with the animation.
        ProfilControll.Instance.profileOpened = !ProfilControll.Instance.profileOpened;
        GM.instance.blockRay = !GM.instance.blockRay;
    }

    public Sprite musicOff;
    public Sprite musicOn;
    public Button musicButton;
    public Button soundButton;
    public Sprite soundMax;
    public Sprite soundMin;
    public Sprite soundOff;

    public void MusicOnOff()
    {

        // Applies the state being switched to, then flips the flag and stores it on GM.
        if (activeMusic)
        {
            musicButton.GetComponent<Image>().sprite = musicOff;
            music.volume = 0F;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
            music.volume = 0.2F;
        }
        activeMusic = !activeMusic;
        GM.instance.musicActive = activeMusic;
    }
    public void SoundVolume()
    {

        // Cycles 0 to 2 to 1 to 0; any value other than 0 or 2 takes the last branch and is
        // decremented.
        if (sound == 0)
        {
            sound = 2;
            AudioListener.volume = 1;
            soundButton.GetComponent<Image>().sprite = soundMax;
        }
        else if (sound == 2)
        {
            AudioListener.volume = 0.45F;
            sound--;
            soundButton.GetComponent<Image>().sprite = soundMin;
        }
        else
        {
            AudioListener.volume = 0;
            sound--;
            soundButton.GetComponent<Image>().sprite = soundOff;
        }
        GM.instance.soundVolume = sound;
    }
}
