/*
 * Holds four public TextMesh references and a coins Transform; no behaviour.
 */
using UnityEngine;

public class WinAnimRefYouWonBonus : MonoBehaviour
{
	public TextMesh Congrats;
	public TextMesh FreeSpins;
	public TextMesh FreeSpins2;
	public TextMesh CoinsWon;
	public Transform coins;
}
