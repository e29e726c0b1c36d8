/*
 * Holds the scene's screen mediators as a singleton, opens pop-up dialogs under the canvas and
 * switches screens behind a full-screen fade. Show instantiates the pop-up prefab and records it
 * in currentPopups; ClearPopup destroys every recorded pop-up, while Remove only forgets one.
 * ChangeScreen starts the Fade coroutine. The coroutine covers the screen with faddingImage, hides
 * the current screen and shows the target while fully covered, fades back out and then links the
 * target's PreviousScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public GamePlayMediator gamePlayMediator;
    public Mediator allCardsMediator;
    public Mediator homeMediator;
    public IMediator gameMediator;
    public RewardView rewardView;
    public Mediator gameModeSelection;
    public Mediator myDeckMediator;
    public LoadingMediator loadingScreen;
    public IMediator previousScreen;
    public PopUpMediator popUpMediatorPrefab;
    public Mediator iapMediator;
    public List<PopUpMediator> currentPopups = new List<PopUpMediator>();
    public Transform canvasTransform;
    public Mediator multiplayer;
    public GameObject loadingView;
    //Screen Fading
    public Image faddingImage;
    public float fadeTime = 2;

    [Space(10)]
    public Material m_Material;

    //Fade Control Bool
    bool m_Fading;
    public Color32 fadeColor;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // Requires a scene object named exactly Panel - GamePlay with an IMediator component;
        // otherwise Find returns null and this line throws.
        gameMediator = GameObject.Find("Panel - GamePlay").GetComponent<IMediator>();
    }
    public void Show(string title, string msg, Action yesAction, Action noAction, Action cancelAction,string yesBtnName="YES",string noBtnName="NO",string cancelBtnName="CANCEL")
    {
        var pop = Instantiate(popUpMediatorPrefab);
        pop.transform.SetParent(canvasTransform, false);
        pop.Show(title, msg, yesAction, noAction, cancelAction, yesBtnName, noBtnName, cancelBtnName);
        currentPopups.Add(pop);
    }
    /// <summary>
    /// The shorter overloads pass null for the missing actions and keep the default button labels.
    /// </summary>
    public void Show(string title, string msg, Action yesAction, string yesBtnName = "YES")
    {
        var pop = Instantiate(popUpMediatorPrefab);
        pop.transform.SetParent(canvasTransform, false);
        pop.Show(title, msg, yesAction, null, null, yesBtnName, "NO", "CANCEL");
        currentPopups.Add(pop);
    }
    public void Show(string title, string msg, Action yesAction, Action noAction, string yesBtnName = "YES", string noBtnName = "NO")
    {
        var pop = Instantiate(popUpMediatorPrefab);
        pop.transform.SetParent(canvasTransform, false);
        pop.Show(title, msg, yesAction, noAction, null, yesBtnName, noBtnName, "CANCEL");
        currentPopups.Add(pop);
    }
    public void Remove(PopUpMediator popUp)
    {
        // Only stops tracking the pop-up; its object is not destroyed here.
        if (currentPopups.Contains(popUp))
            currentPopups.Remove(popUp);
    }
    public void ClearPopup()
    {
        // Destroys each tracked pop-up; ones already passed to Remove are not touched.
        foreach (var item in currentPopups)
        {
            Destroy(item.gameObject);
        }
        currentPopups.Clear();
    }
    void DrawQuad(Color aColor, float aAlpha)
    {
        aColor.a = aAlpha;
        m_Material.SetPass(0);
        GL.PushMatrix();
        GL.LoadOrtho(); // Note: matrix set to identity by this call!
        GL.Begin(GL.QUADS);
        GL.Color(aColor);
        // LoadOrtho maps the viewport to 0..1 on both axes, so these four vertices cover the whole
        // screen in the given colour, with aAlpha replacing its alpha.
        GL.Vertex3(0, 0, -1);
        GL.Vertex3(0, 1, -1);
        GL.Vertex3(1, 1, -1);
        GL.Vertex3(1, 0, -1);
        GL.End();
        GL.PopMatrix();
    }
    void FadeImage(Color aColor, float aAlpha)
    {
        faddingImage.color = new Color(aColor.r, aColor.g, aColor.b, aAlpha);
    }
    IEnumerator Fade(IMediator currentView, IMediator targetView, float time,IMediator defaultPreviousScreen)
    {
        // WaitForSeconds and Time.deltaTime use scaled time, so while Time.timeScale is 0 the
        // delay and both fade loops stall.
        yield return new WaitForSeconds(time);
        float t = 0.0f;
        faddingImage.gameObject.SetActive(true);
        while (t < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            // Each frame adds deltaTime divided by fadeTime; with fadeTime 2 at 60 frames per
            // second, t grows by about 0.0083 and reaches 1 after about 120 frames.
            t = Mathf.Clamp01(t + Time.deltaTime / fadeTime);
            FadeImage(fadeColor, t);
        }
        // Screens change only while the image is fully opaque, and previousScreen records the
        // screen that was hidden.
        if (currentView != null)
        {
            currentView.OnHide();
            previousScreen = currentView;
        }
            

        if (targetView != null)
            targetView.OnShow();
        while (t > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t - Time.deltaTime / fadeTime);
            FadeImage(fadeColor, t);
        }
        // With no default given, the hidden screen becomes the target's PreviousScreen, otherwise
        // the given screen does; no link is set unless both views are non-null.
        if(defaultPreviousScreen==null)
        {
            if (currentView != null && targetView != null)
                targetView.PreviousScreen = currentView;
        }
        else if (currentView != null && targetView != null)
            targetView.PreviousScreen = defaultPreviousScreen;
        faddingImage.gameObject.SetActive(false);
        m_Fading = false;
    }
    public void ChangeScreen(IMediator currentView, IMediator targetView, float time = 0,IMediator previousScreen=null)
    {
        // m_Fading stays true until the coroutine finishes; calling again during a fade starts a
        // second coroutine alongside the first.
        m_Fading = true;
        StartCoroutine(Fade(currentView, targetView, time, previousScreen));
    }
}
