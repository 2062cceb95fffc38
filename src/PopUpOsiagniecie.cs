/*
 * Pop-up with an animation and sound. animate triggers PopUp, plays the clip and triggers Hide 0.3
 * s later. Update keeps the button interactable only while pop is true. Start keeps the first
 * instance and destroys later copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpOsiagniecie : MonoBehaviour {

	public Text opis;
	public Animator anim;
	public bool pop;
	public static PopUpOsiagniecie instance = null;
	public Button button;
	public GameObject audioOsiagniecie;

	IEnumerator animate(){

		anim.SetTrigger ("PopUp");
		audioOsiagniecie.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (0.3f);
		anim.SetTrigger ("Hide");
	}

	void Start () {
		if (instance == null)
			instance = this;

		else if(instance != null)
		{
			Destroy (this.gameObject);
		}

		pop = true;
	}

	void Update () {

		if (pop)
			button.interactable = true;
		else
			button.interactable = false;
	}
}
