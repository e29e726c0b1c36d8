/*
 * Plays a turn-order animation that lands on a given player. SetView fills the slots and hides the
 * panel by alpha. ShowRandomTurnAnimation flicks a highlight between slots, then settles and zooms
 * on the player with the given id. Hidding and Showing fade the panel. Slots are matched to
 * players by the game object name set in SetView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerRandomTurnAnimationView : MonoBehaviour
{

    public List<GameObject> players;
    public AnimationCurve playerZoomCurve;
    public CanvasGroup cg;
    public void SetView(List<PlayerWithCard> listPlayers)
    {
        Debug.Log("In Set view for image and other things :)");
        // Only the first listPlayers.Count slots are filled; players needs at least that many
        // entries.
        for (int i = 0; i < listPlayers.Count; i++)
        {
            var player = players[i];
            // The unique id becomes the object name, which ShowRandomTurnAnimation later searches
            // for.
            player.name = listPlayers[i].player.uniqueId;
            player.transform.GetChild(0).GetComponent<Image>().sprite = listPlayers[i].player.picture;
            player.transform.GetChild(1).GetComponent<Text>().text = listPlayers[i].player.playerName;

            player.transform.localScale = Vector3.one;
        }
        cg.alpha = 0f;
        gameObject.SetActive(true);
    }
    public IEnumerator ShowRandomTurnAnimation(float animationTime, string uniqueID)
    {
        int randomIndex = 0;
        float timer = 0f;
        LoggerDLL.Logger.Log(animationTime);
        while (timer < animationTime)
        {
            var randomNumber = Random.Range(0, players.Count);
            // A repeat of the last slot is bumped by one, so consecutive highlights differ.
            randomIndex = randomIndex == randomNumber ? randomIndex + 1 : randomNumber;
            SetAsSelectedPlayer(randomIndex);
            // Each step lasts 0.2 s, so an animationTime of 2 gives 10 steps.
            yield return new WaitForSeconds(0.2f);
            timer += 0.2f;
        }

        // Single requires exactly one slot named uniqueID and throws otherwise.
        var firstPlayer = players.Single(a => a.name.Equals(uniqueID));
        SetAsSelectedPlayer(players.IndexOf(firstPlayer));

        // timer runs from 0 to 1 at this rate, so the zoom lasts animationTime seconds.
        var rate = 1f / animationTime;
        timer = 0f;
        SoundManager.Instance.PlayZoomSound(1);
        while (timer < 1)
        {
            firstPlayer.transform.localScale = Vector3.one * playerZoomCurve.Evaluate(timer);
            timer += rate * Time.deltaTime;
            yield return 0;
        }
        firstPlayer.transform.localScale = Vector3.one;
        SoundManager.Instance.PlayImpactSound();
    }
    void SetAsSelectedPlayer(int index)
    {
        for (int i = 0; i < players.Count; i++)
        {
            var player = players[i];
            // The selected slot is marked by turning off its interactable state; all the others
            // stay interactable.
            player.GetComponent<Selectable>().interactable = i == index ? false : true;
        }
    }

    internal void HideAnim()
    {
        StartCoroutine(Hidding(0.5f));
    }

    IEnumerator Hidding(float time)
    {
        float i = 0;
        // For example, a time of 0.5 gives a rate of 2, fading out in half a second before the
        // object is deactivated.
        float rate = 1 / time;

        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            cg.alpha = 1 - i;
            yield return null;
        }

        gameObject.SetActive(false);
    }

    public IEnumerator Showing(float time)
    {
        float i = 0;
        float rate = 1 / time;

        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            cg.alpha = i;
            yield return null;
        }
        // Sets full alpha because the loop can stop one step off.
        cg.alpha = 1;
    }

}
