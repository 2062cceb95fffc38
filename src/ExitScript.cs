/*
 * A confirm-exit panel: enabling it sets GM's blockRay, Cancel clears it and hides the panel, and
 * Exit quits.
 */
using UnityEngine;

    class ExitScript : MonoBehaviour
    {
        public void Exit()
        {
            Application.Quit();
        }

        public void Cancel()
        {
            GM.instance.blockRay = false;
            this.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            GM.instance.blockRay = true;
        }
    }
