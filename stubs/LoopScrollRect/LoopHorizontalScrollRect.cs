// Stands in for the LoopScrollRect library's horizontal list (LoopHorizontalScrollRect): the
// sizes and positions of LoopScrollRect read from the x axis.
namespace UnityEngine.UI
{
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            return LayoutUtility.GetPreferredWidth(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(value, 0);
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // Cells are added at an end the view has reached and removed from an end the view has
            // left by more than the threshold.
            if (viewBounds.max.x > contentBounds.max.x - 1)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                changed |= DeleteItemAtEnd() > 0;
            }

            if (viewBounds.min.x < contentBounds.min.x + 1)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                changed |= DeleteItemAtStart() > 0;
            }
            return changed;
        }
    }
}
