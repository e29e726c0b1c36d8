/*
 * Shows the loading panel with a message and an optional progress slider; the first overload
 * starts the slider at 0, the second at the given value.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMediator : Mediator {
	public Slider slider;
	public Text textMsg;
	public void OnShow(bool sliderVisible,string msg){
		this.gameObject.SetActive (true);
		slider.gameObject.SetActive (sliderVisible);
		textMsg.text = msg;
		slider.value = 0;
	}
	public void OnShow(bool sliderVisible,string msg,float value){
		this.gameObject.SetActive (true);
		slider.gameObject.SetActive (sliderVisible);
		textMsg.text = msg;
		slider.value = value;
	}
}
