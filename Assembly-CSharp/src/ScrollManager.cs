/*
 * Lays out the content's children in equal slots across its width and, as the scroll rect moves,
 * keeps active only the children that can fall in the viewport. BuildScroll runs on Start and
 * again on the S key. It fills childs and the step values that OnValueChange reads on each scroll
 * event, so changes to the content's children take effect after the next BuildScroll.
 */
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
        // Each child gets an equal share of the content width: 1000 wide with 10 children gives a
        // slot of 100.
        offset = contenTransform.rect.width / numberOfObject;
        widthOfViewPort = viewPorTransform.rect.width;
        float height = contenTransform.rect.height;
        childs = new RectTransform[numberOfObject];
        for (int i = 0; i < numberOfObject; i++)
        {
            var child = contenTransform.GetChild(i).GetComponent<RectTransform>();
            // Puts child i at the centre of its slot, moved right by space: with a slot of 100 and
            // space 0, child 2 sits at x = 250.
            child.anchoredPosition = new Vector2(i * offset + offset * 0.5f + space, 0);
            childs[i] = child;
        }
        // A partly shown slot can sit at each edge, hence the extra one: a viewport of 350 with
        // slots of 100 gives ceil(3.5) + 1 = 5.
        numberOfObjectsActiveInViewPort = Mathf.CeilToInt(widthOfViewPort / offset) + 1;
        // One child's share of the scroll range, content width less the viewport: with 10 children
        // of 100 in a viewport of 350, 100 / 650.
        normalizedPositionForEachObject = 1f / (numberOfObject - widthOfViewPort / offset);
    }
    void OnEnable()
    {
        scrollRect.onValueChanged.AddListener(OnValueChange);
    }
    private void OnDisable()
    {
        scrollRect.onValueChanged.RemoveListener(OnValueChange);
    }

    private void OnValueChange(Vector2 normalizedPosition)
    {
        Logger.Log(normalizedPosition.x);
        // At the left end the first children stay active: with 5 active, indexes 0 to 4.
        if (normalizedPosition.x <= 0)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i].gameObject.SetActive(i < numberOfObjectsActiveInViewPort);
            }
            return;
        }
        // At the right end the last children stay active: with 10 children and 5 active, i > 4
        // keeps indexes 5 to 9.
        if (normalizedPosition.x >= 1)
        {
            for (int i = childs.Length - 1; i >= 0; i--)
            {
                childs[i].gameObject.SetActive(i > childs.Length - 1 - numberOfObjectsActiveInViewPort);
            }
            return;
        }

        // Between the ends, numberOfObjectsActiveInViewPort children from the first one in view
        // are active. For example, 10 children of 100 in a viewport of 350 at normalizedPosition.x = 0.37 keep
        // children 2 to 6.
        var rounder = Mathf.FloorToInt(normalizedPosition.x / normalizedPositionForEachObject);
        var firstIndex = rounder;
        var lastIndex = rounder + (int)numberOfObjectsActiveInViewPort - 1;
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].gameObject.SetActive(i >= firstIndex && i <= lastIndex);
        }
    }
}
