// Stands in for UI Extensions' ScrollSnap (UnityEngine.UI.Extensions): a horizontal ScrollRect
// whose content's children are pages, moved one whole page at a time. There is no dragging here,
// so pages change only through NextScreen / PreviousScreen.
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnap : MonoBehaviour
    {
        public delegate void PageSnapChange(int page);
        public event PageSnapChange onPageChange;

        int _currentPage;

        public int CurrentPage()
        {
            return _currentPage;
        }

        public void NextScreen()
        {
            if (_currentPage < GetComponent<ScrollRect>().content.childCount - 1)
                ChangePage(_currentPage + 1);
        }

        public void PreviousScreen()
        {
            if (_currentPage > 0)
                ChangePage(_currentPage - 1);
        }

        void ChangePage(int page)
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            _currentPage = page;
            // The content snaps so that the page fills the view.
            scrollRect.horizontalNormalizedPosition = (float)page / (scrollRect.content.childCount - 1);
            if (onPageChange != null)
                onPageChange(page);
        }
    }
}
