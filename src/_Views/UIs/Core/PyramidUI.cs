/*
 * Swaps the animators of selected cells in a 3x3 symbol grid for mosaic pieces. Each start method
 * keeps the matrix and positions it is given, walks the grid row by row and records each replaced
 * controller in _symbolParts before swapping in the mosaic animator. StartAnimation picks cells by
 * column from the scatter flags, and StartAnimationAfterBonus picks cells whose SymbolId is 0.
 */
using UnityEngine;
using strange.extensions.implicitBind;
using System.Collections.Generic;
using UnityEngine.Video;
using Assets.Scripts.Helpers;
using Assets.Scripts.Mechanics;
using ACG.DynamicText;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
	public class PyramidUI : View 
    {	
		public GameObject BonusSymbolPart;
		/// <summary>
		/// Indexed by grid position (row * 3 + column), so it needs entries up to 8 when the last
		/// cell is replaced.
		/// </summary>
		public SymbolGraphics[] MosaicSymbols;

		/// <summary>
		/// Controllers taken off replaced cells, in the row-major order they were visited.
		/// </summary>
		List<RuntimeAnimatorController> _symbolParts;
		int _partIndex;
		GameObject [,] _symbolMatrix;
		byte [] _scatterPositions;
		SymbolGraphics [] _symbolMaterials;

		protected override void Start ()
		{
			_symbolParts = new List<RuntimeAnimatorController> ();
		
			// Reads the symbol set from a scene object named "_Reels", which must carry a ReelUI
			// when Start runs.
			_symbolMaterials = GameObject.Find ("_Reels").GetComponent<ReelUI> ().Symbols;

			base.Start ();
		}

		public void StartAnimation (GameObject [,] symbolMatrix, byte [] scatterPositions) 
		{
			_symbolMatrix = symbolMatrix;
			_scatterPositions = scatterPositions;

			// Rebuilt on each call, so controllers saved by an earlier call are dropped.
			_symbolParts = new List<RuntimeAnimatorController> ();
			_partIndex = 0;

			for (int i = 0; i < 3; i++) 
			{
				for (int j = 0; j < 3; j++) 
				{
					// The flag is indexed by column only, so a marked column replaces all three of
					// its cells.
					if (scatterPositions [j] == 1) 
					{
						_symbolParts.Add (symbolMatrix [i, j].GetComponentInChildren<Animator> ().runtimeAnimatorController);
						
						symbolMatrix [i, j].GetComponentInChildren<Animator> ().runtimeAnimatorController = MosaicSymbols [_partIndex].Animator;
						
						// A zero-length cross-fade switches the new controller to "idle" at once.
						symbolMatrix [i, j].GetComponentInChildren<Animator> ().CrossFade ("idle", 0);
						// Setting -1 also keeps StartAnimationAfterBonus, which only takes cells
						// with id 0, from picking this cell again.
						symbolMatrix [i, j].GetComponent<Symbol> ().SymbolId = -1;
					}

					// Incremented for every cell, replaced or not, so the mosaic piece matches the
					// cell's position; for example, row 1, column 2 uses index 5.
					_partIndex ++;
				}
			}
		}

		public void StartAnimationAfterBonus (GameObject [,] symbolMatrix, byte [] scatterPositions) 
		{
			_symbolMatrix = symbolMatrix;
			_scatterPositions = scatterPositions;

			_symbolParts = new List<RuntimeAnimatorController> ();
			_partIndex = 0;

			for (int i = 0; i < 3; i++) 
			{
				for (int j = 0; j < 3; j++) 
				{
					if (symbolMatrix[i, j].GetComponent<Symbol>().SymbolId == 0)
					{
						_symbolParts.Add (symbolMatrix [i, j].GetComponentInChildren<Animator> ().runtimeAnimatorController);
						
						symbolMatrix [i, j].GetComponentInChildren<Animator> ().runtimeAnimatorController = MosaicSymbols [_partIndex].Animator;
						
						symbolMatrix [i, j].GetComponentInChildren<Animator> ().CrossFade ("idle", 0);
						symbolMatrix [i, j].GetComponent<Symbol> ().SymbolId = -1;
					}

					_partIndex ++;
				}
			}
		}

		public void ClearAnimation() 
		{

		}
	}
}
