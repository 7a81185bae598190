/*
 * Spawns clones of tribalParrent on a left and a right side, each with its first child's
 * "FlameGoldenFenixAnimation" playing at a random speed. Start places a fixed initial pair and
 * then one random clone per side. StartTribal and StartCentralTribal each add a single clone, and
 * differ only in the left-side x range.
 */
using UnityEngine;

public class ControlTribalScript : MonoBehaviour
{
    public GameObject tribalParrent;

	void Start ()
    {
        // initial tribal pice
        StartInitialTribal();

        StartTribal(true);

        StartTribal(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        

	}


    public void StartInitialTribal()
    {
        GameObject temp = Instantiate(tribalParrent);

        GameObject temp2 = Instantiate(tribalParrent);

        temp2.transform.localPosition = new Vector3(-0.09523046f, -0.038f, temp2.transform.localPosition.z);
        temp2.name = "left";

        temp.transform.localPosition = new Vector3(4.920131f, -0.038f, temp.transform.localPosition.z);
        temp.name = "right";

        //set speed random
               
        float rndFloat = Random.Range(0.7f, 2.0f);

        // The first child must carry an Animation component holding a clip of this name, or this
        // line throws. Only the right clone of the initial pair gets a random speed here.
        temp.transform.GetChild(0).gameObject.GetComponent<Animation>()["FlameGoldenFenixAnimation"].speed = rndFloat;

        temp.SetActive(true);
        temp2.SetActive(true);
    }

    public void StartTribal(bool left)
    {
        GameObject temp = Instantiate(tribalParrent);

        float xFloat;
        string childGOName;
        if (left)
        {
            // Left clones land between about -0.19 and -0.03 on x and right ones between about
            // 4.83 and 4.99. Unity's float Random.Range includes both ends.
            xFloat = Random.Range(-0.1892985f, -0.03365102f);
            childGOName = "left";
        }
        else
        {
            xFloat = Random.Range(4.834259f, 4.989906f);
            childGOName = "right";
        }

        float yFloat = Random.Range(-0.07077551f, 0.3783142f);

        //set speed
        float rndFloat = Random.Range(0.7f, 2.0f);

        temp.transform.localPosition = new Vector3(xFloat, yFloat, temp.transform.localPosition.z);
        temp.name = childGOName;

        temp.transform.GetChild(0).gameObject.GetComponent<Animation>()["FlameGoldenFenixAnimation"].speed = rndFloat;

        temp.SetActive(true);
    }


    public void StartCentralTribal(bool left)
    {
        GameObject temp = Instantiate(tribalParrent);

        float xFloat;
        string childGOName;
        if (left)
        {
            // The central variant widens the left range to roughly -0.21 to 0.19. Its right branch
            // matches StartTribal.
            xFloat = Random.Range(-0.2118394f, 0.1901371f);
            childGOName = "left";
        }
        else
        {
            xFloat = Random.Range(4.834259f, 4.989906f);
            childGOName = "right";
        }

        float yFloat = Random.Range(-0.07077551f, 0.3783142f);

        //set speed
        float rndFloat = Random.Range(0.7f, 2.0f);

        temp.transform.localPosition = new Vector3(xFloat, yFloat, temp.transform.localPosition.z);
        temp.name = childGOName;

        temp.transform.GetChild(0).gameObject.GetComponent<Animation>()["FlameGoldenFenixAnimation"].speed = rndFloat;

        temp.SetActive(true);
    }
}
