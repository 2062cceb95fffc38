    /*
     * Tap object for one crate. Update shows the active or inactive visual depending on whether
     * its crate type has any left, and resets the tap counter after 2 s. OpenCrate plays the open
     * animation and sound; 1.5 s later Opening rolls the rewards, shows the reward pop-up and
     * removes one crate.
     */
    using UnityEngine;
using UnityEngine.UI;

public class SkrzynkaTap : TouchController
{
    public string crateName;
    public GameObject panel;
    public GameObject skrzynkaActive;
    public GameObject skrzynkaInactive;
    public GameObject skrzynkaTyp;
    public GameObject RewardPop;
    public int id;
    public int individualID;
    public Animator anim;
    public AudioSource tapAudio;
    public AudioSource openAudio;
    public bool zero;
    public int liczbaTap;
    private bool tap;
    private bool moved;
	private bool open;
    public bool active;
    public bool opened;
    public Transform parent;
    public float positionX;
    
    private float currentTime;
    private bool timesOut;
    
    public bool visible;

    private float touchStartedX;
    private float touchEndedX;
    
    private SkrzynkaScript crate;
    private BoxCollider2D box;
   

    private void Opening()
    {
        skrzynkaTyp.GetComponent<SkrzynkaScript>().OpenSkrzynka(id);
        RewardPop.SetActive(true);
        liczbaTap = 0;
        anim.ResetTrigger("Open");
        // Lowers the base crate chosen by currentTypeSkrzynka, not the one given by this tap's id.
        SkrzynieController.instance.skrzynkiBazowe[SkrzynieController.instance.currentTypeSkrzynka].GetComponent<SkrzynkaScript>().count--;
        anim.SetTrigger(active ? "Idle" : "Reset");
        GM.instance.openSkrzynka = false;
    }
    

    public void OpenCrate()
    {
        // openSkrzynka stays true through the 1.5 s delay and is cleared in Opening.
        GM.instance.openSkrzynka = true;
        
            anim.SetTrigger("Open");

        openAudio.Play();
        liczbaTap = 0;
        Invoke("Opening", 1.5f);
    }
    
	void Start ()
	{
		moved = false;
        timesOut = false;
        
        // Needs SkrzynieController.instance, which is set in its Awake, and an id that is a valid
        // index into skrzynkiBazowe.
        crate = SkrzynieController.instance.skrzynkiBazowe[id].GetComponent<SkrzynkaScript>();
    }
    
    void Update()
    {
        
        
        if (crate.count <= 0)
        {
           skrzynkaActive.SetActive(false);
           visible = false;
           skrzynkaInactive.SetActive(true);
        }
        else
        {
            skrzynkaActive.SetActive(true);
            visible = true;
            skrzynkaInactive.SetActive(false);
        }
        
        // Once taps are counted, the time since then adds up; at 2 s the animation resets and the
        // counter goes back to 0.
        if(liczbaTap > 0)
        {
            currentTime += Time.deltaTime;
            
            if(currentTime >= 2f)
            {
                timesOut = true;
                anim.SetTrigger(active ? "Idle" : "Reset");
                liczbaTap = 0;
                currentTime = 0;
            }
            timesOut = false;
        }
    }

}
