/*
 * Floating text that destroys itself once its animator's current clip on layer 0 has played.
 * OnEnable runs during Instantiate, so SetText works right after creation.
 */
using UnityEngine;
using UnityEngine.UI;

    public class FloatText : MonoBehaviour
    {
        public Animator animator;
        Text money_Tap_text;

        private void OnEnable()
        {
            AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
            Destroy(this.gameObject, clipInfo[0].clip.length);
            money_Tap_text = animator.GetComponent<Text>();
        }

        public void SetText(string text)
        {
            money_Tap_text.text = text;
        }
    }
