// Stand-in for UnityEngine.UI.InputField (Unity UI): the typed text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
