/*
 * Space stops all coroutines and starts one that blinks the child at index 5 of Children() on and
 * off every 0.7 seconds. A stops all coroutines and deactivates every direct child of parrent.
 */
using UnityEngine;
using System.Collections;
using UniExtensions;

public class PokerTableWinLabel : MonoBehaviour
{
    public GameObject parrent;
    public float framesPerSecond = 10.0f;
    
    // Use this for initialization
    private void Start()
    {}
    
    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) 
        {
            StopAllCoroutines();
            StartCoroutine(BlinkWinLabel(5));
        }
        
        if (Input.GetKeyDown(KeyCode.A)) 
        {
            StopBlinkWinLabel();
        }
    }
    
    private IEnumerator BlinkWinLabel(int labelID)
    {
        var tempCard = gameObject.transform.Children()[labelID];
        
        while (true)
        {
            tempCard.gameObject.SetActive(true);
            
            yield return new WaitForSeconds(0.7f);
            
            // SetActiveRecursively deactivates the child and all its descendants, while the
            // SetActive above reactivates only the child itself.
            tempCard.gameObject.SetActiveRecursively(false);
            
            yield return new WaitForSeconds(0.7f);
            
            // Adds one frame to every blink cycle.
            yield return null;
        }
    }

    private void StopBlinkWinLabel()
    {
        StopAllCoroutines();

        for(var i = 0; i < parrent.transform.childCount; i++)
        {
            var child = parrent.transform.GetChild(i).gameObject;
            child.SetActive(false);
        }
    }
}
