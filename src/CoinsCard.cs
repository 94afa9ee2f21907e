/*
 * Fills one coin-pack store card with the amount on two lines and the dollar cost, and wires the
 * buy button to send the pack's array index to the controller.
 */
using UnityEngine;

public class CoinsCard : MonoBehaviour {

	CoinPurchase coinPurchase;
	
	public tk2dSprite weaponIcon;
	public tk2dSprite buttonBuySprite;
	public tk2dButtonSelectInt buttonBuy;
	
	public TextMesh labelname;
	public TextMesh labelCoins;
	
	public void Init(int coinPurchaseArrayNumber, CoinPurchase coinPurchase, GameObject controller)
	{
		string newline = System.Environment.NewLine;

		this.coinPurchase = coinPurchase;

		int coinsAmount = coinPurchase.GetCoinsAmount ();

		labelname.text = coinsAmount + newline + "Coins";
		
		buttonBuy.message = coinPurchaseArrayNumber;
		buttonBuy.targetObject = controller;

		labelCoins.text = "Cost :" + coinPurchase.GetPriceDollars() + "$";
	}

}
