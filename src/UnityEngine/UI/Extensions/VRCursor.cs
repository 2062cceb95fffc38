/*
 * Moves this object each frame to the mouse position scaled by xSens and ySens, with y lowered by
 * 1 and z kept, and hands that position to VRInputModule; trigger enter and exit, and a left click
 * while touching a collider, become pointer enter, exit and submit calls.
 */
using UnityEngine;
 
namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
		public float xSens;
		public float ySens;
		Collider currentCollider;
		private void Update()
		{
			Vector3 temp;
			temp.x = Input.mousePosition.x * xSens;
			temp.y = Input.mousePosition.y * ySens - 1;
			temp.z = transform.position.z;
			transform.position = temp;   
			VRInputModule.cursorPosition = transform.position;
			if (Input.GetMouseButtonDown(0) && currentCollider)
			{
				VRInputModule.PointerSubmit(currentCollider.gameObject);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter( other.gameObject );
			currentCollider = other;
		}

		private void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			if (currentCollider == other)
				currentCollider = null;
		}
	}
}
