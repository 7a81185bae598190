/*
 * Applies the configured sorting layer name and order to this object's Renderer on enable, and
 * again whenever RefreshText is called.
 */
using UnityEngine;

public class TextLayer : MonoBehaviour {
	public int sortingOrder;
	public string layerName = "Default";
	
	void OnEnable( ) {
		GetComponent<Renderer>().sortingLayerName = layerName;
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
	
	public void RefreshText( ) {
		GetComponent<Renderer>().sortingLayerName = layerName;
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
