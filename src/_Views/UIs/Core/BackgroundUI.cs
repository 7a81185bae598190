/*
 * Swaps the background texture between regular and bonus and, in the same call, repositions and
 * shows or hides the Multiplier object. Its x position is a per-aspect-ratio base value minus a
 * shift, where the shift depends on the active scene name and the ratio comes from the static
 * PositionMainInterface.myRatio.
 */
using System;
using UnityEngine;
using Assets.Scripts._Views.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
public class BackgroundUI : View
{
    public Texture2D RegularBackground;
    public Texture2D BonusBackground;
    public GameObject Multiplier;

    public void ChangeBackground(Boolean isBonus)
    {
        GetComponent<Renderer> ().material.mainTexture = (isBonus ? BonusBackground : RegularBackground);

		// Default shifts, used by every scene not zeroed below, including the scenes in the empty
		// branches.
		float shift = 1;
		float shiftRatio_10_16 = 0.8f;
		float shiftRatio_9_15 = 0.9f;
		float shiftRatio_10_15 = 0.6f;
		float shiftRatio_3_4 = 0.4f;

		// Two scenes, this one and one checked further down, set every shift to zero, so the
		// Multiplier sits at the bare base x.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_0_Postar")
		{
			shift = 0;
			shiftRatio_10_16 = 0;
			shiftRatio_9_15 = 0;
			shiftRatio_10_15 = 0;
			shiftRatio_3_4 = 0;
		}
		else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_1_DeepJungle" ||
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_2_Wizard" ||
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_6_HotBeach")
		{
			
		}
		else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_7_KingOfTheSea")
		{
			shift = 0;
			shiftRatio_10_16 = 0;
			shiftRatio_9_15 = 0;
			shiftRatio_10_15 = 0;
			shiftRatio_3_4 = 0;
		}
		else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_18_Alpinist" ||
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_19_Diamonds" ||
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game_23_BookOfSpells")
		{
			
		}


		// Example: with ratio _10_16 in a scene using the defaults, x = -2.17 - 0.8 = -2.97, while
		// in a zeroed scene it stays -2.17. Y and z are kept, and a ratio not listed here leaves
		// the position unchanged.
		if(PositionMainInterface.myRatio == PositionMainInterface.Ratio._16_10)
		{
			Multiplier.transform.localPosition = new Vector3(-2.44f - shift, Multiplier.transform.localPosition.y, Multiplier.transform.localPosition.z);
		}
		else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_16)
		{
			Multiplier.transform.localPosition = new Vector3(-2.17f - shiftRatio_10_16, Multiplier.transform.localPosition.y, Multiplier.transform.localPosition.z);
		}
		else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._9_15)
		{
			Multiplier.transform.localPosition = new Vector3(-2.24f - shiftRatio_9_15, Multiplier.transform.localPosition.y, Multiplier.transform.localPosition.z);
		}
		else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_15)
		{
			Multiplier.transform.localPosition = new Vector3(-2.05f - shiftRatio_10_15, Multiplier.transform.localPosition.y, Multiplier.transform.localPosition.z);
		}
		else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._3_4)
		{
			Multiplier.transform.localPosition = new Vector3(-1.84f - shiftRatio_3_4, Multiplier.transform.localPosition.y, Multiplier.transform.localPosition.z);
		}
			
        // The Multiplier is visible only in bonus mode, after it has been positioned.
        Multiplier.SetActive(isBonus);
    }
}
}
