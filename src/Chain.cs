/*
 * Writes a chain count to this object's Text; 3 gives "3 Chain".
 */
using UnityEngine;
using UnityEngine.UI;

public class Chain : MonoBehaviour {

	public void SetText(int chain){
		GetComponent<Text> ().text = chain + " Chain";
	}
}
