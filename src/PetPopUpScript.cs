using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
internal class PetPopUpScript : TouchController
{
	private BoxCollider2D box;

	private void OnFirstTouchBegan()
	{
		// Calls PopUp on the static PetController instance, which must be set before this runs.
		PetController.instance.PopUp();
	}

	private void Start()
	{
		box = GetComponent<BoxCollider2D>();
	}

	private void Update()
	{
		// Checks touches against the cached collider each frame; Unity runs Start before the first
		// Update.
		TouchInput(box);
	}
}
