using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic; both Unity callbacks are empty.
/// </summary>
public class CardController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
