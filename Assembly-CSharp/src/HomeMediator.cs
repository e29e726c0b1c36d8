/*
 * Home screen handlers: enabling the screen refreshes the coin and card budget display, and each
 * button asks UIManager to switch from this screen to another screen held by UIManager.
 */
using UnityEngine;

public class HomeMediator : Mediator {
	public CoinAndCardBudgetCount coinAndCardBudgetCount;
	public void OnEnable () {
		coinAndCardBudgetCount.Refresh ();
	}
	public void OnPlayPressed(){
		UIManager.instance.ChangeScreen(this, UIManager.instance.gameModeSelection);
	}	
	public void OnAllCardsPressed(){
		UIManager.instance.ChangeScreen(this, UIManager.instance.allCardsMediator);
	}
	public void OnMyDeckPressed(){
		UIManager.instance.ChangeScreen(this, UIManager.instance.myDeckMediator);
	}
	public void OnShopClicked ()
	{
		UIManager.instance.ChangeScreen (this, UIManager.instance.iapMediator);
	}
}
