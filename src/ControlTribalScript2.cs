/*
 * Spawns clones of tribalParrent on a lower row, named "left1" and "right1", each with its first
 * child's "FlameGoldenFenixAnimation" speed set at random between 0.7 and 2.0. Start only places
 * the fixed initial pair. StartTribalClone adds one clone on the chosen side and is not called
 * from this class.
 */
using UnityEngine;


public class ControlTribalScript2 : MonoBehaviour
{

    public GameObject tribalParrent;

	void Start ()
    {
        StartInitialTribal();
	}
	
	// Update is called once per frame
	void Update ()
    {
        

	}


    public void StartInitialTribal()
    {
        GameObject temp =  Instantiate(tribalParrent);

        GameObject temp2 = Instantiate(tribalParrent);

        temp2.transform.localPosition = new Vector3(-0.13f, -4.094447f, temp2.transform.localPosition.z);
        temp2.name = "left1";

        temp.transform.localPosition = new Vector3(4.962074f, -4.094447f, temp.transform.localPosition.z);
        temp.name = "right1";

        //set speed random

        float rndFloat = Random.Range(0.7f, 2.0f);

        temp.transform.GetChild(0).gameObject.GetComponent<Animation>()["FlameGoldenFenixAnimation"].speed = rndFloat;

        temp.SetActive(true);
        temp2.SetActive(true);
    }


    public void StartTribalClone(bool left)
    {
        GameObject temp = Instantiate(tribalParrent);

        float xFloat;
        string childGOName;
        if (left)
        {
            // Left clones take a random x from -0.16 to 0.28 and right clones from 4.70 to 5.1.
            // Every clone sits at the same y of -4.094447 as the initial pair.
            xFloat = Random.Range(-0.16f, 0.28f);
            childGOName = "left1";
        }
        else
        {
            xFloat = Random.Range(4.70f, 5.1f);
            childGOName = "right1";
        }

        float yFloat = Random.Range(-4.392128f, -4.094447f);

        //set speed
        float rndFloat = Random.Range(0.7f, 2.0f);

        temp.transform.localPosition = new Vector3(xFloat, -4.094447f, temp.transform.localPosition.z);
        temp.name = childGOName;

        temp.transform.GetChild(0).gameObject.GetComponent<Animation>()["FlameGoldenFenixAnimation"].speed = rndFloat;

        temp.SetActive(true);
    }

}
