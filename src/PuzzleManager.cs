using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board: the 4x4 pieces, the order the player links them to fill, scoring, combos, fever,
/// hints, the items and the end of the round.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
	public bool bDestroyRelease = false;
	public bool bFever = false;
	public bool bFeverItem = false;
	public bool bHintItem = false;
	public int nFeverCount = 0;
	public int nFeverType = 0;
	public float fLastSelectedCheckSec = 0.0f;
	
	public int FeverUpgradeEnable = 0;
	public int ExpUpgradeEnable = 0;
	public int GameTimeUpgradeEnable = 0;
	public int ScoreUpgradeEnable = 0;
	public int ScorePlusUpgradeEnalbe = 0;
	
	public List<int> HintPuzzleIDList = new List<int>();
	public List<int> HintPuzzlePosIDList = new List<int>();
	public List<int> DestroyPositionIDList = new List<int>();
	
	public void DisableFever()
	{
	}
	
	public void SetLastOrder()
	{
	}
}
