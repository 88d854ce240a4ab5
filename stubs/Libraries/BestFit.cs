// Stand-in for the BestFit speech-bubble plug-in: sizes the bubble (its RectTransform) to the
// text it will hold, within the size it started with.
using UnityEngine;
using UnityEngine.UI;

public class BestFit : MonoBehaviour
{
    public Text text;
    Vector2 original;
    bool measured;

    RectTransform Bubble => (RectTransform)transform;
    void Measure() { if (!measured) { original = Bubble.sizeDelta; measured = true; } }

    public void ApplyMaxPossibleDimensions(string content)
    {
        Measure();
        Text t = text ?? GetComponentInChildren<Text>();
        int fontSize = t != null ? t.fontSize : 14;
        float width = Mathf.Min(original.x, content.Length * fontSize * 0.5f + fontSize);
        int lines = Mathf.CeilToInt(content.Length * fontSize * 0.5f / Mathf.Max(1f, width - fontSize));
        Bubble.sizeDelta = new Vector2(width, Mathf.Min(original.y, lines * fontSize * 1.2f + fontSize));
    }

    public void RemoveMaxApplied() { Measure(); Bubble.sizeDelta = original; }

    public void ResetText()
    {
        Text t = text ?? GetComponentInChildren<Text>();
        if (t != null) t.text = "";
    }
}
