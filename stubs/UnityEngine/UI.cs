// A stand-in for the Unity engine: the UI text and image that the scripts fill in.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        float fill = 1f;

        public Sprite sprite;

        /// <summary>
        /// Kept between 0 and 1.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
