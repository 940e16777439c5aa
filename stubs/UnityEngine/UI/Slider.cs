// Stand-in for UnityEngine.UI.Slider (Unity UI): a clamped value with onValueChanged.
// The game's slider prefabs (missing here) are progress bars that run 0..100, so maxValue starts at 100 (Unity's own default is 1).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 100f;

        // Run-time listeners belong to this slider only: Instantiate does not copy the event, so a copy starts with none.
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        float m_Value;
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
