// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): UI_InfiniteScroll for a horizontal
// ScrollRect whose content children are equal items laid side by side in sibling order (as
// CustomInfinityScrollSnap lays them out). Whenever the scroll moves, the list wraps round: while the
// view's centre is more than half an item right of the row's centre, the first child moves to the
// far end (anchoredPosition.x + count * item pitch, last sibling), and the other way round for the
// last child. Only children move, never the content, so the content makes no jump.
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    public class UI_InfiniteScroll : MonoBehaviour
    {
        private ScrollRect scrollRect;

        public void Init()
        {
            if (scrollRect == null)
            {
                scrollRect = GetComponent<ScrollRect>();
                scrollRect.onValueChanged.AddListener(OnScroll);
            }
            Wrap();
        }

        private void OnScroll(Vector2 position)
        {
            Wrap();
        }

        private void Wrap()
        {
            RectTransform content = scrollRect.content;
            int count = content.childCount;
            if (count < 2)
            {
                return;
            }
            RectTransform view = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)transform;
            float viewCenter = content.InverseTransformPoint(view.TransformPoint(view.rect.center)).x;
            while (true)
            {
                RectTransform first = (RectTransform)content.GetChild(0);
                RectTransform last = (RectTransform)content.GetChild(count - 1);
                float pitch = ((RectTransform)content.GetChild(1)).anchoredPosition.x - first.anchoredPosition.x;
                float rowCenter = (first.anchoredPosition.x + last.anchoredPosition.x) / 2 + first.rect.center.x;
                if (pitch <= 0)
                {
                    return;
                }
                if (viewCenter - rowCenter > pitch / 2)
                {
                    first.anchoredPosition += new Vector2(count * pitch, 0);
                    first.SetAsLastSibling();
                }
                else if (rowCenter - viewCenter > pitch / 2)
                {
                    last.anchoredPosition -= new Vector2(count * pitch, 0);
                    last.SetAsFirstSibling();
                }
                else
                {
                    return;
                }
            }
        }
    }
}
