// Stand-in for Unity's TextMeshPro package: a text that reports each change. Not Unity's code.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        private string value;

        public string text
        {
            get => value;
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                Engine.Print($"text {name}: {value}");
            }
        }

        public void SetText(string text) => this.text = text;
    }
}
