/*
 * Handles one pet entry in a pet list. Start sets its buy, select and active markers from unlocked
 * and PetController.instance.activePet. Unlock charges 200 crystals, plays the shadow animation
 * and later reveals the pet, and SelectPet makes it the active pet. Entry 0 counts as unlocked
 * from the start and never swaps its shadow for the pet or plays particles.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UnlockPet : MonoBehaviour
{

    public int ID = 0;
    public GameObject buyButton;
    public GameObject selectButton;
    public GameObject active;
    public GameObject Shadow;
    public GameObject Pet;
    public bool unlocked = false;
    public GameObject particles;


    /// <summary>
    /// Taken from Shadow in Start, and only for entries whose ID is not 0.
    /// </summary>
    Animator anim;

    private void ShowPet() {
        if (ID != 0)
        {
            Shadow.SetActive(false);
            Pet.SetActive(true);
        }
    }

    private void playParticle() {
        if (ID != 0) {
            particles.GetComponent<ParticleSystem>().Play();
        }
    }

    public void Unlock() {
        anim.SetTrigger("Play");
        // Both delayed calls are found by method name; at 1.2 seconds ShowPet swaps the shadow for
        // the pet, after the animation has started.
        Invoke("playParticle", 0.05f);
        GM.instance.SubtractCrystals(200);
        buyButton.SetActive(false);
        selectButton.SetActive(true);
        unlocked = true;
        PetController.instance.CheckIfActiveAvatar();
        Invoke("ShowPet", 1.2f);
    }

    public void SelectPet() {
        // activePet is set before updateUnlockPets runs, because that method compares each entry's
        // ID with it.
        PetController.instance.activePet = ID;
        PetController.instance.ChangePet(ID);
        selectButton.SetActive(false);
        active.SetActive(true);
        updateUnlockPets();
    }

    /// <summary>
    /// Gives every other unlocked pet its select button back and hides its active marker; locked
    /// entries are left as they are.
    /// </summary>
    private void updateUnlockPets() {
        foreach (UnlockPet pet in PetController.instance.petForUnlock) {
            if (pet.ID != PetController.instance.activePet && pet.unlocked) {
                pet.selectButton.SetActive(true);
                pet.active.SetActive(false);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Entry 0 counts as unlocked from the start.
        if (ID == 0)
        {
            unlocked = true;
        }
        else
        {
            anim = Shadow.GetComponent<Animator>();
        }

        if (unlocked)
        {
            // The active pet shows only its active marker; any other unlocked pet shows its select
            // button.
            if (PetController.instance.activePet == ID)
            {
                buyButton.SetActive(false);
                selectButton.SetActive(false);
                active.SetActive(true);
            }
            else
            {
                buyButton.SetActive(false);
                selectButton.SetActive(true);
            }
            ShowPet();
        }
    }
}
