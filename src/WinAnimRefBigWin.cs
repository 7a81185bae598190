/*
 * Holds one public TextMesh reference, CoinsWon, with no behaviour.
 */
using UnityEngine;

public class WinAnimRefBigWin : MonoBehaviour
{
	public TextMesh CoinsWon;
}
