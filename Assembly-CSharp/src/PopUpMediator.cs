/*
 * Fills in a dialog with a title, a message and up to three buttons, each button shown only when
 * its callback is supplied. Pressing a button runs its stored callback and then starts the
 * Transition's back step.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpMediator : Mediator {
	public Button yesButton,noButton,cancelButton;
	public Text yesText,noText,cancelText,msgText,titleText;
	System.Action _yesAction,_noAction,_cancelAction;
	public RectTransform rectTransform;

	public void Show(string title,string msg,System.Action yesAction,System.Action noAction,System.Action cancelAction,string yesBtnName="YES",string noBtnName="NO",string cancelBtnName="CANCEL"){	
		gameObject.SetActive (true);
		GetComponent<Transition>().OnShow ();
		titleText.text = title;
		msgText.text = msg;
		yesText.text = yesBtnName;
		noText.text = noBtnName;
		cancelText.text = cancelBtnName;

		yesButton.gameObject.SetActive(yesAction != null);
		noButton.gameObject.SetActive(noAction != null);
		cancelButton.gameObject.SetActive(cancelAction != null);

		// A null callback leaves the earlier stored one in place, but its button is hidden, so
		// that callback can't be pressed.
		if (yesAction != null)
			_yesAction = yesAction;
		if (noAction != null)
			_noAction = noAction;
		if (cancelAction != null)
			_cancelAction = cancelAction;
	}

	public void Show(string title,string msg,System.Action yesAction,string yesBtnName="YES"){
		// The cast makes the fifth argument an Action, which only the full overload accepts,
		// rather than the noBtnName string of the two-button overload.
		Show (title, msg, yesAction, null, (System.Action)null, yesBtnName);
	}
		
	public void Show(string title,string msg,System.Action yesAction,System.Action noAction,string yesBtnName="YES",string noBtnName="NO"){
		Show (title, msg, yesAction, noAction, null, yesBtnName,noBtnName);
	}

	public void OnYesPressed(){
		if (_yesAction != null)
			_yesAction ();
		GetComponent<Transition>().OnBack();
	}

	public void OnCancelPressed(){
		if (_cancelAction != null)
			_cancelAction ();
		GetComponent<Transition>().OnBack();
	}

	public void OnNoPressed(){
		if (_noAction != null)
			_noAction ();
		GetComponent<Transition>().OnBack();
	}

	public void OnHide(){
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Drops this popup from UIManager when it is destroyed.
	/// </summary>
	void OnDestroy(){
		UIManager.instance.Remove (this);
	}
}
