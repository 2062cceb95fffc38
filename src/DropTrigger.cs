/*
 * Logs the name of each collider that enters this trigger.
 */
using UnityEngine;

public class DropTrigger : MonoBehaviour {

        private void OnTriggerEnter(Collider col)
        {
            Debug.Log(col.name);
        }
    
}
