using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logger = LoggerDLL.Logger;

public class ScrollManager : MonoBehaviour
{
    public ScrollRect scrollRect;
    public RectTransform contenTransform;
    public RectTransform viewPorTransform;
    public int numberOfObject;
    public float offset;
    public float space;
    public float normalizedPositionForEachObject;
    public float widthOfViewPort;
    public float numberOfObjectsActiveInViewPort;
    public RectTransform[] childs;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            BuildScroll();
        }
    }
    void Start()
    {
        BuildScroll();
    }
    private void BuildScroll()
    {
        numberOfObject = contenTransform.childCount;
        // Each child gets an equal slot of the content width. For example, content 1000 wide with
        // 10 children gives an offset of 100.
        offset = contenTransform.rect.width / numberOfObject;
        widthOfViewPort = viewPorTransform.rect.width;
        float height = contenTransform.rect.height;
        childs = new RectTransform[numberOfObject];
        for (int i = 0; i < numberOfObject; i++)
        {
            var child = contenTransform.GetChild(i).GetComponent<RectTransform>();
            // Each child is centred in its slot and shifted right by space. With offset 100 and
            // space 10, child 2 lands at x = 260.
            child.anchoredPosition = new Vector2(i * offset + offset * 0.5f + space, 0);
            childs[i] = child;
        }
        // The extra one covers a partly visible item at an edge. A viewport of 350 with offset 100
        // gives ceil(3.5) + 1 = 5.
        numberOfObjectsActiveInViewPort = Mathf.CeilToInt(widthOfViewPort / offset) + 1;
        normalizedPositionForEachObject = 1f / ((float)numberOfObject - (float)numberOfObjectsActiveInViewPort - 1f);
    }
    void OnEnable()
    {
        scrollRect.onValueChanged.AddListener(OnValueChange);
    }
    private void OnDisable()
    {
        scrollRect.onValueChanged.RemoveListener(OnValueChange);
    }

    private void OnValueChange(Vector2 v)
    {
        Logger.Log(v.x);
        // At either end of the scroll, the leading or trailing numberOfObjectsActiveInViewPort
        // children stay active and the rest are hidden.
        if (v.x <= 0)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i].gameObject.SetActive(i < numberOfObjectsActiveInViewPort);
            }
            return;
        }
        if (v.x >= 1)
        {
            for (int i = childs.Length - 1; i >= 0; i--)
            {
                childs[i].gameObject.SetActive(i > childs.Length - 1 - numberOfObjectsActiveInViewPort);
            }
            return;
        }

        // Between the ends, a window of six children starting at floor(v.x * 10) is active. For
        // example, v.x = 0.37 keeps children 3 to 8.
        var rounder = Mathf.FloorToInt(v.x * 10);
        var firstIndex = rounder;
        var lastIndex = rounder + 5;
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.SetActive(i >= firstIndex && i <= lastIndex);
        }
    }
}
