/*
 * Holds the text meshes for a continue button's label and cost.
 */
using UnityEngine;

[System.Serializable]
public class ContinueScript : MonoBehaviour {

	public TextMesh buttonText;
	public TextMesh buttonCost;

	public void Start () {
	
	}
	
	public void Update () {
	
	}

}
