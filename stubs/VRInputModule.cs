// Stand-in for UnityEngine.UI.Extensions.VRInputModule (UI Extensions' VR input module): takes the cursor's enter/exit/submit and presses the entered Button.

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        /// <summary>Where the VR cursor is, set by VRCursor every frame.</summary>
        public static Vector3 cursorPosition;

        /// <summary>The object the cursor is over, or null.</summary>
        public static GameObject targetObject;

        public static void PointerEnter(GameObject obj)
        {
            targetObject = obj;
        }

        public static void PointerExit(GameObject obj)
        {
            if (targetObject == obj)
            {
                targetObject = null;
            }
        }

        /// <summary>A submit on an active, interactable Button presses it.</summary>
        public static void PointerSubmit(GameObject obj)
        {
            if (obj == null || !obj.activeInHierarchy)
            {
                return;
            }

            Button button = obj.GetComponent<Button>();
            if (button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
        }
    }
}
