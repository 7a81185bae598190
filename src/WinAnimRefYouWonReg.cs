/*
 * Holds one public TextMesh reference, CoinsWon; it has no logic.
 */
using UnityEngine;

public class WinAnimRefYouWonReg : MonoBehaviour
{
	public TextMesh CoinsWon;
}
