/*
 * On enable, copies ime_lejera and rb_u_lejeru into the Renderer's sorting layer and order,
 * falling back to a ParticleRenderer when no Renderer is found; with neither, nothing happens.
 */
using UnityEngine;

public class TextSortingLayers : MonoBehaviour
{
	public string ime_lejera;
	public int rb_u_lejeru;
	
	void OnEnable()
	{
		if(transform.GetComponent<Renderer>() != null){
			transform.GetComponent<Renderer>().sortingLayerName = ime_lejera;
			transform.GetComponent<Renderer>().sortingOrder = rb_u_lejeru;
		}else if(transform.GetComponent<ParticleRenderer>() != null){
			transform.GetComponent<ParticleRenderer>().sortingLayerName = ime_lejera;
			transform.GetComponent<ParticleRenderer>().sortingOrder = rb_u_lejeru;
		}
		
	}
}
