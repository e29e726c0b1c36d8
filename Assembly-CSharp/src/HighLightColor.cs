/*
 * Pulses a border image and its shadow between a chosen colour and a fully transparent copy of it
 * while isOn is set, and picks their sprites by match type.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighLightColor : MonoBehaviour {

  public Sprite spriteODI;
  public Sprite spriteIPL;

  public Sprite shadowSpriteODI;
  public Sprite shadowSpriteIPL;

  public Image border;
  public Image shadow;

  private Color _color1;
  private Color color2;

  private Color shadowColor1;
  private Color shadowColor2;

  /// <summary>
  /// Write-only: stores the opaque colour, copies it with alpha 0 as the fade target, and shows the
  /// opaque colour at once.
  /// </summary>
  public Color color1 { set { _color1 = value; color2 = _color1; color2.a = 0; border.color = _color1; } }
  public Color ShadowColor1 { set { shadowColor1 = value; shadowColor2 = shadowColor1; shadowColor2.a = 0; shadow.color = shadowColor1; } }

  float value;
  public bool isOn;
	// Use this for initialization
	public void Awake () {
    color2 = _color1;
    color2.a = 0;

    shadowColor2 = shadowColor1;
    shadowColor2.a = 0;
  }

  public void SetSprite(MatchType matchType) {
    border.sprite = matchType == MatchType.IPL ? spriteIPL : spriteODI;
    shadow.sprite = matchType == MatchType.IPL ? shadowSpriteIPL : shadowSpriteODI;
  }

  public void StartHighLight() {
    color2 = _color1;
    color2.a = 0;
    border.enabled = true;
    border.color = _color1;

    shadowColor2 = shadowColor1;
    shadowColor2.a = 0;
    shadow.color = shadowColor1;

    isOn = true;
  }
  public void StopHighLight() {
    isOn = false;
    border.enabled = false;
  }

  void Update() {
    if (isOn) {
      value += Time.deltaTime * 3.0f;
      // value grows by 3 per second and PingPong bounces it between 0 and 1.1, so one cycle takes
      // 2.2 / 3 ≈ 0.73 s. Color.Lerp clamps t at 1, so full transparency holds briefly at each
      // peak.
      border.color = Color.Lerp(_color1, color2, Mathf.PingPong(value, 1.1f));
      shadow.color = Color.Lerp(shadowColor1, shadowColor2, Mathf.PingPong(value, 1.1f));
    }
  }

}
