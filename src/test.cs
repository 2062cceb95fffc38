/*
 * Declares a component with one public method, Test, whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class test : MonoBehaviour {

	public void Test(){
		
	}
   


}
