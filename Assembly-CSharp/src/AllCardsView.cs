/*
 * Keeps a scrolling list of DeckItemView rows, one per CricketPlayer, along with a label that
 * shows how many rows there are. Add with a list fills the rows in one frame and then raises
 * onLoadingDone with 0. AddEnumerator fills them one row per frame when run as a coroutine. Add
 * with one player and Remove change a single row. Each of these, and DeleteAll, ends by rewriting
 * the count label, and disabling the component clears every row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using LoggerDLL;

public class AllCardsView : MonoBehaviour
{
    public static event OnUserInputChange onUserInputChange;
    public static event OnUserInputChange onRefreshClicked;
    public static event OnUserInputChange onLoadingDone;
    /// <summary>
    /// Handler signature shared by the three static events; onLoadingDone is raised with 0.
    /// </summary>
    public delegate void OnUserInputChange(int deckSize);
    public Text myDeckSizeText;
    public Transform ScrollTransform;
    public DeckItemView prefab;
    public List<DeckItemView> deckItemViewList;
    public bool isIPLMode = true;
    private bool isFilterOnDisplay = true;
    void Awake()
    {
        deckItemViewList = new List<DeckItemView>();
    }

    public void OnDisable()
    {
        DeleteAll();
    }
    /// <summary>
    /// Finds the first row whose player has the same uniqueId; the break is required because
    /// removing from the list inside foreach would make the next iteration throw.
    /// </summary>
    public void Remove(CricketPlayer data)
    {
        foreach (var item in deckItemViewList)
        {
            if (item.Data.uniqueId == data.uniqueId)
            {
                deckItemViewList.Remove(item);
                Destroy(item.gameObject);
                break;
            }
        }
        UpdateDeckSizeText();
    }
    public void Add(List<CricketPlayer> data)
    {
        deckItemViewList.Clear();
        foreach (var item in data)
        {
            DeckItemView view = Instantiate(prefab);
            view.transform.SetParent(ScrollTransform, false);
            view.transform.localScale = Vector3.one;
            view.SetData(item);
            deckItemViewList.Add(view);
        }
        UpdateDeckSizeText();
        if (onLoadingDone != null)
        {
            onLoadingDone.Invoke(0);
        }
    }
    public IEnumerator AddEnumerator(List<CricketPlayer> data)
    {
        deckItemViewList.Clear();
        foreach (var item in data)
        {
            DeckItemView view = Instantiate(prefab);
            view.transform.SetParent(ScrollTransform, false);
            view.transform.localScale = Vector3.one;
            view.SetData(item);
            deckItemViewList.Add(view);
            yield return 0;
        }
        UpdateDeckSizeText();
        yield return 0;
    }

    public void Add(CricketPlayer data)
    {
        DeckItemView view = Instantiate(prefab);
        view.transform.SetParent(ScrollTransform, false);
        view.transform.localScale = Vector3.one;
        view.SetData(data);
        deckItemViewList.Add(view);
        UpdateDeckSizeText();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during the loop
    /// and every child is visited by index.
    /// </summary>
    public void DeleteAll()
    {
        for (int i = 0; i < ScrollTransform.childCount; i++)
        {
            Destroy(ScrollTransform.GetChild(i).gameObject);
        }
        deckItemViewList.Clear();
        UpdateDeckSizeText();
    }

    void UpdateDeckSizeText()
    {
        Debug.Log("deck count" + deckItemViewList.Count);
        // For example, with isIPLMode true and 12 rows, the label reads IN IPL DECK 12.
        myDeckSizeText.text = (isIPLMode ? "IN IPL DECK " : "IN ODI DECK ") + deckItemViewList.Count;
    }

}
