// Stands in for the LoopScrollRect library (the recycling scroll list for Unity UI that
// LoopVerticalScrollRect extends): cells are made from a prefab under `content` and told their
// index with SendMessage("ScrollCellIndex", i). There is no rendering here, so RefillCells shows
// one cell for every index instead of only the visible ones.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Where the cells come from: the prefab registered or shipped under prefabName.
    /// </summary>
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;

        public virtual GameObject GetObject()
        {
            return Object.Instantiate(Resources.Load<GameObject>(prefabName));
        }
    }

    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource;
        public int totalCount;
        public RectTransform content;

        // Shown cells are the first (itemTypeEnd - itemTypeStart) children of content, in index
        // order; any children after them are hidden cells kept for reuse.
        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        protected int directionSign = 0;
        protected float threshold = 0;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected float contentSpacing
        {
            get
            {
                HorizontalOrVerticalLayoutGroup layout = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (layout != null)
                    return layout.spacing;
                GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();
                if (grid != null)
                    return GetDimension(grid.spacing);
                return 0;
            }
        }

        /// <summary>
        /// Shows cells from index offset up to totalCount - 1, reusing the cells already made.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            for (int i = itemTypeEnd - itemTypeStart - 1; i >= 0; i--)
                content.GetChild(i).gameObject.SetActive(false);
            itemTypeStart = offset;
            itemTypeEnd = offset;
            while (itemTypeEnd < totalCount)
                NewItemAtEnd();
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
                return 0;
            RectTransform item = ShowCell(itemTypeEnd);
            itemTypeEnd++;
            return GetSize(item);
        }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
                return 0;
            RectTransform item = ShowCell(itemTypeStart - 1);
            item.SetAsFirstSibling();
            itemTypeStart--;
            return GetSize(item);
        }

        protected float DeleteItemAtEnd()
        {
            if (itemTypeEnd <= itemTypeStart)
                return 0;
            RectTransform item = (RectTransform)content.GetChild(itemTypeEnd - itemTypeStart - 1);
            float size = GetSize(item);
            item.gameObject.SetActive(false);
            itemTypeEnd--;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (itemTypeEnd <= itemTypeStart)
                return 0;
            RectTransform item = (RectTransform)content.GetChild(0);
            float size = GetSize(item);
            item.gameObject.SetActive(false);
            item.SetAsLastSibling();
            itemTypeStart++;
            return size;
        }

        // Takes the first hidden cell (or a new one from the prefab), shows it at the end of the
        // shown cells and tells it its index.
        RectTransform ShowCell(int index)
        {
            int shown = itemTypeEnd - itemTypeStart;
            RectTransform item;
            if (shown < content.childCount)
            {
                item = (RectTransform)content.GetChild(shown);
            }
            else
            {
                item = (RectTransform)prefabSource.GetObject().transform;
                item.SetParent(content, false);
            }
            item.gameObject.SetActive(true);
            item.SendMessage("ScrollCellIndex", index);
            return item;
        }
    }
}
