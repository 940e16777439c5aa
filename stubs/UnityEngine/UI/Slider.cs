// Stand-in for UnityEngine.UI.Slider (Unity UI): a clamped value with onValueChanged.
// The game's slider prefabs (missing here) are progress bars that run 0..100, so maxValue starts at 100 (Unity's own default is 1).
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 100f;

        // Run-time listeners belong to this slider only (kept outside its fields): an Instantiate copy starts with none, as in Unity.
        static readonly ConditionalWeakTable<Slider, SliderEvent> events = new ConditionalWeakTable<Slider, SliderEvent>();
        public SliderEvent onValueChanged
        {
            get { return events.GetValue(this, s => new SliderEvent()); }
            set { events.AddOrUpdate(this, value); }
        }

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
