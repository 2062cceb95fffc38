/*
 * Animates a pooled treat icon. On enable it takes the active pet's treat sprite, waits 0.55 s,
 * glides to GM.instance.TapTreatTarget over one second, then hides itself and returns to where it
 * started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreatsScript : MonoBehaviour
{
    public Image treatIcon;

    private Vector3 startPos;

    IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove)
	{
        yield return new WaitForSeconds(0.55f);

        var currentPos = transform.position;
        var t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            // Vector3.Lerp clamps t, so the last step lands on the target even when t passes 1.
            transform.position = Vector3.Lerp(currentPos, position, t);
            yield return null;
        }
        Destroy();
    }

	private void OnEnable()
	{

		startPos = transform.position;
        treatIcon.sprite = PetController.instance.treatImages[PetController.instance.activePet];
        GetComponent<Animator>().Play(0);
        StartCoroutine(MoveToPosition(transform, GM.instance.TapTreatTarget.position, 1f));
	}
    void Destroy()
    {
        gameObject.SetActive(false);
        transform.position = startPos;
    }
}
