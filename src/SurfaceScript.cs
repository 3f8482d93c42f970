/*
 * Gives this surface its own instantiated copy of an opaque or alpha material, picked by the
 * parent MarkerScript's materialType (0 means opaque), with alpha taken from surfaceOpacity,
 * leaving the loaded asset unchanged.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Material newMaterial;
		if (transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0) {
			newMaterial = Instantiate(Resources.Load("surfaceMaterial",typeof(Material))) as Material;
		} else {
			newMaterial = Instantiate(Resources.Load("surfaceAlphaMaterial",typeof(Material))) as Material;
		}
		Color tempColor = newMaterial.color;
		tempColor.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;
		newMaterial.color = tempColor;
		gameObject.renderer.sharedMaterial = newMaterial;
	}
}
