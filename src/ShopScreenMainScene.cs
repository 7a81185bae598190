/*
 * Runs the shop screen in the main scene, with the same tap handling and row layout as
 * ShopScreenDialog but a different way in and out. While it is enabled, the UICamera component on
 * cam is switched off, and OnDisable switches it back on. The class owns the static specialOffer
 * flag that both shop scripts read to choose between the special-offer and standard layouts.
 * Sounds and closing go through a ShopUIMediator on the same object, and a video ad closes the
 * shop only after a short coroutine delay.
 */
using System.Collections;
using System.Collections.Generic;
using TextManipulators;
using UnityEngine;

public class ShopScreenMainScene : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and also read by ShopScreenDialog. It must be set
    /// before the shop is enabled, because OnEnable reads it once per show.
    /// </summary>
    public static bool specialOffer = false;
    public GameObject StandardShop;
    public GameObject SpecialOffer;
    [Range(1, 4)]
    public UnityEngine.Camera cam;
    public GameObject watchVideoActiveButton;
    public GameObject watchVideoInctiveButton;
    public TextMesh InApp1Price;
    public TextMesh InApp2Price;
    public TextMesh InApp3Price;
    public TextMesh InApp4Price;

    /// <summary>
    /// Object name hit on press. Update compares it with the name hit on release.
    /// </summary>
    private string rez2dKamera;
    /// <summary>
    /// Name of the pressed object, used to clear its animation on release.
    /// </summary>
    private string pom = string.Empty;

    /// <summary>
    /// Buy buttons. ArrangeDialog turns all of them off and reads indices 0 to 3.
    /// </summary>
    public GameObject[] BuyButtons;

    public GameObject FacebookLikeButton;
    public GameObject TwitterFollowButton;
    public GameObject VKFollowButton;
    public GameObject LineFollowButton;

    public GameObject WatchVideoButton;

    public Transform TitleTransform;
    public Transform xButtonTransform;
    /// <summary>
    /// Needs at least six entries, one per layout index from 0 to 5.
    /// </summary>
    public GameObject[] DialogBcks;
    public Transform buttonsParent;
    /// <summary>
    /// Turned on only when six or more rows are laid out.
    /// </summary>
    public GameObject[] masks;

    public Transform ShopSliderTransform;

    //Pozicije koje setujemo u zavisnosti od broja elemenata
    Vector3[] WatchVideoButPos = { new Vector3(0f,0f,0f),
		                           new Vector3(0f,-0.276f,0f),
                                   new Vector3(0f,-0.552f,0f),
                                   new Vector3(0f,-0.828f,0f),
                                   new Vector3(0f,-1.104f,0f),
                                   new Vector3(0f,-1.380f,0f),
                                   new Vector3(0f,-1.656f,0f),
                                   new Vector3(0f,-1.932f,0f),
                                   new Vector3(0f,-2.208f,0f),
                                   new Vector3(0f, 0f, 0f)};

    /// <summary>
    /// Each index sits 0.13725 lower than the one before. Index 0 serves the longest list.
    /// </summary>
    Vector3[] TitlePos = { new Vector3(0f,0.850f,-0.1f),
		                   new Vector3(0f,0.71275f,-0.1f),
                           new Vector3(0f,0.5755f,-0.1f),
                           new Vector3(0f,0.43825f,-0.1f),
                           new Vector3(0f,0.301f,-0.1f),
                           new Vector3(0f,0.16375f,-0.1f)};

    /// <summary>
    /// Same indexing and the same 0.13725 step as TitlePos, with x fixed at 1.112.
    /// </summary>
    Vector3[] xButtonPos = { new Vector3(1.112f,0.834f,-0.1f),
		                     new Vector3(1.112f,0.69675f,-0.1f),
                             new Vector3(1.112f,0.5595f,-0.1f),
                             new Vector3(1.112f,0.42225f,-0.1f),
                             new Vector3(1.112f,0.285f,-0.1f),
                             new Vector3(1.112f,0.14775f,-0.1f)};

    /// <summary>
    /// Container positions, indexed like TitlePos.
    /// </summary>
    Vector3[] ButtonsParentPos = { new Vector3(0f,0.597f,1f),
		                           new Vector3(0f,0.45975f,1f),
                                   new Vector3(0f,0.3225f,1f),
                                   new Vector3(0f,0.18525f,1f),
                                   new Vector3(0f,0.048f,1f),
                                   new Vector3(0f,-0.08925f,1f)};
    /// <summary>
    /// Runs on every show, so the variant, the video button state and the layout follow the current
    /// settings each time.
    /// </summary>
    void OnEnable()
    {
        // cam must be assigned here. OnDisable checks it for null, but this line does not.
        cam.GetComponent<UICamera>().enabled = false;

        if(specialOffer == true)
        {
            SpecialOffer.SetActive(true);
            StandardShop.SetActive(false);
        }
        else
        {
            SpecialOffer.SetActive(false);
            StandardShop.SetActive(true);
        }

        if(MobileSettings._MobileSpecificSettings.videoAdAvailable)
        {
            ActivateWatchButton();
        }
        else
        {
            DeactivateWatchButton();
        }

        // These calls run before ArrangeDialog reads the Communication.kom flags that decide which
        // follow buttons appear.
        Communication.kom.ProveriVideo();
        Communication.kom.ProveriInstaliraneIzIgre();

        ArrangeDialog();        
    }

    /// <summary>
    /// Together with DeactivateWatchButton, keeps exactly one of the two watch-video buttons on.
    /// </summary>
    public void ActivateWatchButton()
    {
        watchVideoActiveButton.SetActive(true);
        watchVideoInctiveButton.SetActive(false);
    }
    public void DeactivateWatchButton()
    {
        watchVideoActiveButton.SetActive(false);
        watchVideoInctiveButton.SetActive(true);
    }

    void OnDisable()
    { 
        // Unity's null check also covers a camera that has been destroyed, so this avoids an
        // exception in that case.
        if(cam != null)
        {
            cam.GetComponent<UICamera>().enabled = true;
        }
    }

    void Start()
    {   
    }

    /// <summary>
    /// A click needs press and release over the same object name. The pressed animation is cleared
    /// on every release.
    /// </summary>
    void Update()
    {   
        if(Input.GetMouseButtonDown(0) == true)
        {   
            rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);    			
			AnimacijaDugmeta(rez2dKamera, 0);
        }

        else if(Input.GetMouseButtonUp(0) == true)
        {
            string temp = RaycastFunct2DCamera(Input.mousePosition);

			// An empty name from two misses matches no branch in KlikNa2DObjekat, so nothing
			// happens.
			if(rez2dKamera == temp)
			{
				KlikNa2DObjekat(temp);
			}
			AnimacijaDugmeta(rez2dKamera, 1);
        }
    }

    /// <summary>
    /// Every handled name plays the button sound through the mediator. Unlike ShopScreenDialog,
    /// paid items here log no analytics event: BuyBtnPaid1 to 4 call BuyCoins(1) to 4 directly and
    /// then close.
    /// </summary>
    private void KlikNa2DObjekat(string imeObjekta)
    {
        if(imeObjekta == "BuyBtnPaid1")
        {
            PlayButtonSound();
            Communication.kom.BuyCoins(1);
            Exit();     
         }
         else if(imeObjekta == "BuyBtnPaid2")
         {
            PlayButtonSound();

            Communication.kom.BuyCoins(2);
            Exit();    
         }
         else if (imeObjekta == "BuyBtnPaid3")
         {
             PlayButtonSound();

             Communication.kom.BuyCoins(3);
             Exit(); 
         }
         else if (imeObjekta == "BuyBtnPaid4")
         { 
             PlayButtonSound();

             Communication.kom.BuyCoins(4);
             Exit();
         }

         else if (imeObjekta == "BuyBtnPaid5")
         {
             // BuyBtnPaid5, BuyBtnPaid6 and all Spec buttons only play the sound and close the
             // shop.
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "BuyBtnPaid6")
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "BuyBtnFree1")
         {
             PlayButtonSound();

             // VideoAd closes the shop only when an ad is available. Otherwise the shop stays
             // open.
             VideoAd();
         }
        
         else if (imeObjekta == "BuyBtnFree2_0")
         {
             PlayButtonSound();

             // The social buttons keep the shop open and call only the follow action.
             FacebookLike();
         }

         else if (imeObjekta == "BuyBtnFree2_1")
         {
             PlayButtonSound();

             TwitterFollow();
         }

         else if (imeObjekta == "BuyBtnFree2_2")
         {
             PlayButtonSound();

             VKFollow();
         }

         else if (imeObjekta == "BuyBtnFree2_3")
         {
             PlayButtonSound();

             LineFollow();
         }
        

         else if (imeObjekta == "BuyBtnFree3")
         {
             PlayButtonSound();

             Exit();
         }

         else if(imeObjekta == "xButton")
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnPaid1") // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnPaid2") // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnPaid3") // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnPaid4") // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnPaid5")  // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnFree1")  // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }

         else if (imeObjekta == "SpecBuyBtnFree2")  // za spec ponudu
         {
             PlayButtonSound();

             Exit();
         }
    }

    /// <summary>
    /// Izadji iz prodavnice
    /// </summary>
    private void Exit()
    {
        // Closing needs a ShopUIMediator on this GameObject. It is looked up on every call.
        transform.GetComponent<Assets.Scripts._Views.Mediators.Dialogs.ShopUIMediator>().HideShop();
    }

    /// <summary>
    /// Pusti zvuk dugmeta
    /// </summary>
    private void PlayButtonSound()
    {
        transform.GetComponent<Assets.Scripts._Views.Mediators.Dialogs.ShopUIMediator>().PlayButtonSound();
    }

    /// <summary>
    /// Pusti video oglas ako je dostupan
    /// </summary>
    private void VideoAd()
    {
        // The availability flag is checked again here, so a tap on the inactive button variant
        // still cannot start an ad.
        Debug.Log("Pusti video ad a availability je : " + MobileSettings._MobileSpecificSettings.videoAdAvailable);
        if (MobileSettings._MobileSpecificSettings.videoAdAvailable)
        {
            Communication.kom.VideoReklame();
            // Stopping by name before starting keeps at most one ExitAfterVideoAd pending.
            // Repeated taps restart the delay instead of queuing several exits.
            StopCoroutine("ExitAfterVideoAd");
            StartCoroutine("ExitAfterVideoAd");
        }
        else
        {
            Debug.Log("NEMA VIDEO OGLASA");
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the exit is delayed for as long as Time.timeScale is 0.
    /// </summary>
    IEnumerator ExitAfterVideoAd()
    {
        yield return new WaitForSeconds(0.09f);
        Exit();
    }

    private void FacebookLike()
    {   
        Communication.kom.FacebookLike();
    }
    
    private void TwitterFollow()
    {   
        Communication.kom.TwitterFollow();
    }

    private void VKFollow()
    {   
        Communication.kom.VKFollow();
    }

    private void LineFollow()
    {
        Communication.kom.LineFollow();
    }
    
    /// <summary>
    /// When on is 0, this records arg in pom and sets dugmePritisnuto to true. Otherwise it clears
    /// the bool on the object named in pom, which is the object pressed, even if the pointer moved.
    /// A missing object or a missing Animator is skipped.
    /// </summary>
    private void AnimacijaDugmeta(string arg, int on)
	{
		if(on == 0)
		{
			pom = arg;
			if(GameObject.Find(pom) != null)
			{
                if (GameObject.Find(pom).GetComponent<Animator>() != null)
                {
                    GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", true);
                }
			}
		}
		else
		{
			if(GameObject.Find(pom) != null)
			{
                if (GameObject.Find(pom).GetComponent<Animator>() != null)
                {
                    GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", false);
                }
			}
		}
	}

    /// <summary>
    /// Returns the name of the first transform hit within 30 units along the ray from cam, or an
    /// empty string when nothing is hit.
    /// </summary>
    private string RaycastFunct2DCamera(Vector3 tach)
    {   
        RaycastHit hit;        
        Ray ray = cam.ScreenPointToRay(tach + Vector3.forward*4.71f); // plus 4.71 radi da se pomeri ispred pos...
        float raydistance = 30f;
        
        if(Physics.Raycast(ray, out hit, raydistance) == true)
        { 		
            return hit.transform.name;
        }
		return string.Empty;
    }

    /// <summary>
    /// Hides the buy buttons, shows each follow button whose PlayerPrefs key is missing and whose
    /// Communication.kom flag is true, then stacks the rows and chooses one of six layout sizes.
    /// </summary>
    public void ArrangeDialog()
    {
        int shownButtons = 1;
        for (int i = 0; i < BuyButtons.Length; i++)
        {
            BuyButtons[i].SetActive(false);
        }
        if(!PlayerPrefs.HasKey("FacebookLiked") && Communication.kom.ImaFace == true)
        {
            FacebookLikeButton.SetActive(true);
            shownButtons++;
            Debug.Log("aktivira face dugme");
        }
        else
        {
            FacebookLikeButton.SetActive(false);
        }
        
        if(!PlayerPrefs.HasKey("TwitterFollowed") && Communication.kom.ImaTwitter == true)
        {
            TwitterFollowButton.SetActive(true);
            shownButtons++;
            Debug.Log("aktivira twitter dugme");
        }
        else
        {
             TwitterFollowButton.SetActive(false);
        }
        
        if(!PlayerPrefs.HasKey("VKFollowed") && Communication.kom.ImaVK == true)
        {
            VKFollowButton.SetActive(true);
            shownButtons++;
            Debug.Log("aktivira vk dugme");
        }
        else
        {
            VKFollowButton.SetActive(false);
        }
        
        if(!PlayerPrefs.HasKey("LineFollowed") && Communication.kom.ImaLine == true)
        {
            LineFollowButton.SetActive(true);
            shownButtons++;
            Debug.Log("aktivira line dugme");
        }
        else
        {
            LineFollowButton.SetActive(false);
        }

        // The slider stays off unless the row count reaches six at the end of this method.
        ShopSliderTransform.GetComponent<Slajder_I_Kliker_Gore_Dole_Shop>().enabled = false;

        int counter = 0;

        // The watch-video button is fixed in slot 0 at y 0, and every later row goes 0.276 lower.
        WatchVideoButton.transform.localPosition = WatchVideoButPos[counter];
        counter++;
        // The buy block fills slots 1 to 4 together, and only when the first buy button is active
        // in the hierarchy.
        if(BuyButtons[0].gameObject.activeInHierarchy == true)
        {
            BuyButtons[0].transform.localPosition = WatchVideoButPos[counter];
            counter++;
            BuyButtons[1].transform.localPosition = WatchVideoButPos[counter];
            counter++;
            BuyButtons[2].transform.localPosition = WatchVideoButPos[counter];
            counter++;
            BuyButtons[3].transform.localPosition = WatchVideoButPos[counter];
            counter++;
        }
        // Follow buttons fill the next free slots in the order Facebook, Twitter, VK, Line. For
        // example, with only Facebook and Line shown after the video row, they land at y -0.276
        // and y -0.552, and counter ends at 3.
        if(FacebookLikeButton.activeInHierarchy == true)
        {
            FacebookLikeButton.transform.localPosition = WatchVideoButPos[counter];
            counter++;
        }
        if(TwitterFollowButton.activeInHierarchy == true)
        {
            TwitterFollowButton.transform.localPosition = WatchVideoButPos[counter];
            counter++;
        }
        
        if(VKFollowButton.activeInHierarchy == true)
        {
            VKFollowButton.transform.localPosition = WatchVideoButPos[counter];
            counter++;
        }
        if(LineFollowButton.activeInHierarchy == true)
        {
            LineFollowButton.transform.localPosition = WatchVideoButPos[counter];
            counter++;
        }

        for(int i = 0 ; i < DialogBcks.Length; i++)
        {
            DialogBcks[i].SetActive(false);            
        } 

        // Layout index = 6 − counter for 1 to 5 rows, so more rows move the title and close button
        // higher. For example, counter 2 uses index 4, with the title at y 0.301 and the container
        // at y 0.048. Six or more rows use index 0.
        if (counter > 5)
        {
            TitleTransform.localPosition = TitlePos[0];
            xButtonTransform.localPosition = xButtonPos[0];
            DialogBcks[0].SetActive(true);
            buttonsParent.localPosition = ButtonsParentPos[0];
        }
        else if(counter > 4)
        {
            TitleTransform.localPosition = TitlePos[1];
            xButtonTransform.localPosition = xButtonPos[1];
            DialogBcks[1].SetActive(true);
            buttonsParent.localPosition = ButtonsParentPos[1];
        }
        else if(counter > 3)
        {
            TitleTransform.localPosition = TitlePos[2];
            xButtonTransform.localPosition = xButtonPos[2];
            DialogBcks[2].SetActive(true);
            buttonsParent.localPosition = ButtonsParentPos[2];
        }
        else if(counter > 2)
        {
            TitleTransform.localPosition = TitlePos[3];
            xButtonTransform.localPosition = xButtonPos[3];
            DialogBcks[3].SetActive(true);
            buttonsParent.localPosition = ButtonsParentPos[3];
        }
        else if(counter > 1)
        {
            TitleTransform.localPosition = TitlePos[4];
            xButtonTransform.localPosition = xButtonPos[4];
            DialogBcks[4].SetActive(true);
            buttonsParent.localPosition = ButtonsParentPos[4];
        }
        else
        {
            TitleTransform.localPosition = TitlePos[5];
            xButtonTransform.localPosition = xButtonPos[5];
            DialogBcks[5].SetActive(true); 
            buttonsParent.localPosition = ButtonsParentPos[5];
        }

        // The masks are on only for lists long enough to scroll.
        if(counter > 5)
        {
            for(int i = 0 ; i < masks.Length ; i++)
            {
                masks[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < masks.Length; i++)
            {
                masks[i].SetActive(false);
            }
        }

        if(counter > 5)
        {
            ShopSliderTransform.GetComponent<Slajder_I_Kliker_Gore_Dole_Shop>().granica_1 = buttonsParent.localPosition.y;
            // Extends the scroll limit by 0.2745 per row beyond six. For example, counter 7 gives
            // granica_2 = 0.597 + 0.2745 = 0.8715 with granica_1 = 0.597.
            ShopSliderTransform.GetComponent<Slajder_I_Kliker_Gore_Dole_Shop>().granica_2 = buttonsParent.localPosition.y + 0.2745f * (counter - 6);
            ShopSliderTransform.GetComponent<Slajder_I_Kliker_Gore_Dole_Shop>().enabled = true;
        }
    }
    
    /// <summary>
    /// Writes the given display string into the matching TextMesh as is.
    /// </summary>
    public void SetInapp1Price(string s)
    {
        InApp1Price.text = s;
    }
    public void SetInapp2Price(string s)
    {
        InApp2Price.text = s;
    }
    public void SetInapp3Price(string s)
    {
        InApp3Price.text = s;
    }
    public void SetInapp4Price(string s)
    {
        InApp4Price.text = s;
    }
}
