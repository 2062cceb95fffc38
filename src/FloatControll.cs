/*
 * Spawns floating text under a given canvas from two prefabs. Each prefab is loaded from Resources
 * on first use and cached in a static field for later calls.
 */
using UnityEngine;

    public class FloatControll : MonoBehaviour
    {
        private static FloatText popUpText;
        private static FloatText critTapText;

        public static void CreateFloatText(GameObject canv, string text, Transform location)
        {
            if (!popUpText)
            {
                popUpText = Resources.Load<FloatText>("Prefabs/PopUpTextParent");
            }
            // Normal pop-ups tilt by a random angle between -20 and 20 degrees, while crit text is
            // not rotated.
            float randomDeegre = Random.Range(-20f, 20f);
            FloatText instance = Instantiate(popUpText);
            // Passing false keeps the prefab's local layout under the canvas.
            instance.transform.SetParent(canv.transform, false);
            instance.GetComponent<Transform>().Rotate(0f, 0f, randomDeegre);
            instance.SetText(text);
        }

        public static void CreateFloatTextCrit(GameObject canv, string text, Transform location)
        {
            if (!critTapText)
            {
                critTapText = Resources.Load<FloatText>("Prefabs/CritTextParent");
            }
            FloatText instance = Instantiate(critTapText);
            instance.transform.SetParent(canv.transform, false);
            instance.SetText(text);
        }
    }
