/*
 * Keeps two columns of rising bubbles alive by spawning clones of bubbleParrent at random
 * positions on a left and a right side. Start creates the initial pair, then one more bubble per
 * side. After that, BubbleScript sends "startBubble" whenever a bubble reaches the edge, so each
 * removed bubble is replaced on its own side.
 */
using UnityEngine;

/// <summary>
/// Skripta za kontrolu bubblesa
/// </summary>
public class ControlBubblesScript : MonoBehaviour
{
    //roditeljski dio za mehuricice
    public GameObject bubbleParrent;

	void Start ()
    {
        // inicijalni mehuricic
        pokreniInicijalniBaloncic();

        startBubble(true);

        startBubble(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        

	}


    public void pokreniInicijalniBaloncic()
    {
        GameObject temp = Instantiate(bubbleParrent);

        GameObject temp2 = Instantiate(bubbleParrent);
        float yFloat = Random.Range(-0.4f, 1.9f);

        temp2.transform.localPosition = new Vector3(-0.03768387f, temp2.transform.localPosition.y, temp2.transform.localPosition.z);
        temp2.name = "left";

        temp.transform.localPosition = new Vector3(-5.22f, yFloat, temp.transform.localPosition.z);
        temp.name = "right";

        temp.SetActive(true);
        temp2.SetActive(true);
    }

    /// <summary>
    /// The clone's name must be exactly "left" or "right", because BubbleScript compares its
    /// parent's name with "left" to decide which side to refill.
    /// </summary>
    public void startBubble(bool left)
    {
        GameObject temp = Instantiate(bubbleParrent);

        float xFloat;
        string childGOName;
        if (left)
        {
            xFloat = Random.Range(-0.03768387f, 0.0135971f);
            childGOName = "left";
        }
        else
        {
            xFloat = Random.Range(-5.28f, -5.195f);
            childGOName = "right";
        }

        float yFloat = Random.Range(-0.4f, 1.9f);

        temp.transform.localPosition = new Vector3(xFloat, yFloat, temp.transform.localPosition.z);
        temp.name = childGOName;
        temp.SetActive(true);
    }
}
