/*
 * Swaps two objects so that one of CollectActiveButton and CollectInactiveButton is shown;
 * FirstSceneBonus enables the active one after its countdown and collect animation finish.
 */
using UnityEngine;

public class DailyRewardDialog : MonoBehaviour
{
    public GameObject CollectActiveButton;
    public GameObject CollectInactiveButton;

    public void ActivateCollectButton()
    {
        CollectActiveButton.SetActive(true);
        CollectInactiveButton.SetActive(false);
    }

    public void DeactivateCollectButton()
    {
        CollectActiveButton.SetActive(false);
        CollectInactiveButton.SetActive(true);
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
