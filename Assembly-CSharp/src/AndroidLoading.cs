/*
 * Animates a filled Image as a spinner. Each frame while isActive, it turns the RectTransform by a
 * fixed angle and ping-pongs the fill between empty and full. ActiveLoading shows or hides the
 * parent object and restarts the cycle.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class AndroidLoading : MonoBehaviour {


	#region PRIVATE_VARIABLES
	private const float fillRate = 1.29f;
	private const float rotateRate = 22.82f;

	private Text	msg;
	private Image 	image;
	private RectTransform rectTransform;

    private float timer;
	public bool isActive = true;
	#endregion

	private void Awake ()
	{
		image = gameObject.GetOrAddComponent<Image> ();
		rectTransform = gameObject.GetOrAddComponent<RectTransform> ();
		image.type = Image.Type.Filled;
		image.preserveAspect = true;
		image.fillClockwise = true;
	}

	private void Update ()
	{
		if (isActive == false)
			return;
		// Timer grows by 1.29 per second, so the fill is full after about 0.78 s and then shrinks.
		// The direction flips whenever the integer part of timer changes: timer 1.4 gives fill 0.6
		// drawn counter-clockwise.
		timer += Time.deltaTime * fillRate;
		rectTransform.Rotate (0f, 0f, rotateRate);
		image.fillAmount = Mathf.PingPong (timer, 1.0000001f);
		image.fillClockwise = (int)timer % 2 == 0;
	}

	#region PUBLIC_FUNCTIONS
	public string Message {
		set {
			if (msg != null)
				msg.text = value;
		}
	}
	public bool ActiveLoading{
		get{return isActive;}
		set
		{
			transform.parent.gameObject.SetActive(value);
			isActive = value;
			timer = 0;
		}
	}
	#endregion
}
