/*
 * Three serializable price records each pair a cost with the amount bought, and PriceTableScript
 * holds a five-slot array of each, which Unity serializes on the component. Start and Update do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class CashData
{
	public	int			CashPrice 		= 0;
	public	int			PurchaseCash	= 0;
	
}

[System.Serializable]
public class GoldData
{
	public	int			NeedCash 		= 0;
	public	int			PurchaseGold	= 0;

}

[System.Serializable]
public class HeartData
{
	public	int			NeedCash 		= 0;
	public	int			PurchaseHeart	= 0;

}

public class PriceTableScript : MonoBehaviour 
{
	public	CashData[]		CashDataList	= new	CashData[5];
	public	HeartData[]		HeartDataList	= new	HeartData[5];
	public	GoldData[]		GoldDataList	= new	GoldData[5];
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
