/*
 * Specializes the recycling scroll list for vertical scrolling: it measures items by their
 * preferred height and works on the y axis. UpdateItems compares the content's bottom and top
 * edges with the viewport. At each edge it asks the base class to add or remove at most one item
 * per call, and it reports whether anything changed.
 */
namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect: LoopScrollRect
    {
		public LoopVerticalScrollRect() : base() {}

        protected override float GetSize(RectTransform item)
        {
            // Spacing is counted once per item, so a 100-unit-high item with spacing 10 takes up
            // 110.
            return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
        }
        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

		protected override void Awake()
		{
			base.Awake();

			// This is assigned after base.Awake has run, so this value is the one in effect.
			directionSign = -1;

			GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
			// Grid content is only accepted with a fixed column count. Any other constraint just
			// logs an error, and setup carries on.
			if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
			{
				Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // A one-unit tolerance adds an item as soon as the content's bottom edge comes within
            // one unit of the viewport's bottom.
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                // add at end, recycle from start
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // adjust threshold make it more smooth
                    if (threshold < size)
                    {
                        // Raising the removal threshold to 1.1 times the item size keeps a
                        // just-added item from being deleted on the next check. For example, a
                        // threshold of 50 with a 120-unit item becomes 132.
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if(viewBounds.min.y > contentBounds.min.y + threshold)
            {
                // delete at end
                float size = DeleteItemAtEnd();
                if (size > 0)
                {
                    changed = true;
                }
            }

            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                // add at start, recycle from end
                float size = NewItemAtStart();
                if (size > 0)
                {
                    // adjust threshold make it more smooth
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if(viewBounds.max.y < contentBounds.max.y - threshold)
            {
                // delete at start
                float size = DeleteItemAtStart();
                if (size > 0)
                {
                    changed = true;
                }
            }

            return changed;
        }
    }
}
