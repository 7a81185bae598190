using UnityEngine;

/// <summary>
/// Skripta za mehuricic
/// </summary>
public class BubbleScript : MonoBehaviour
{

    public GameObject edgeBubbles;

	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        // Fires once the bubble's top passes edgeBubbles: edge y 5 with scale 0.4 triggers above y
        // 4.8.
        if (gameObject.transform.position.y > edgeBubbles.transform.position.y - gameObject.transform.localScale.y / 2)
        {
            bool left = false;

            // The side comes from the parent's name, which ControlBubblesScript sets to "left" or
            // "right".
            if (gameObject.transform.parent.name == "left")
                left = true;

            //pokreni generator novog mehuricica
            GameObject.Find("ControlBubbles").SendMessage("startBubble", left);

            //poruši se mehuricić koji je došao na kraj
            Destroy(transform.parent.gameObject);
	    }
        

	}

}
