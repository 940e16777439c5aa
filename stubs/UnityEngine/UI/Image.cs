// Stand-in for UnityEngine.UI.Image (Unity UI): the sprite and fill amount of a UI image; no rendering.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        float m_FillAmount = 1f;
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
