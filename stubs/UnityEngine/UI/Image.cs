// Stand-in for Unity UI's Image: a plain component holding a sprite and colour.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
        public bool raycastTarget = true;
    }
}
