// Stand-in for the Unity engine's HorizontalLayoutGroup (UnityEngine.UI): it holds the spacing and
// lays nothing out.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        [SerializeField] float m_Spacing;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }
}
