// Stand-in for the BestFit speech-bubble plug-in: sizes the bubble (its RectTransform) to the
// text it will hold, within the size it started with.
using UnityEngine;
using UnityEngine.UI;

public class BestFit : MonoBehaviour
{
    Vector2 original;
    bool measured;

    RectTransform Bubble => (RectTransform)transform;
    void Measure() { if (!measured) { original = Bubble.sizeDelta; measured = true; } }

    public void ApplyMaxPossibleDimensions(string content)
    {
        Measure();
        int fontSize = GetComponentInChildren<Text>().fontSize;
        float width = Mathf.Min(original.x, content.Length * fontSize * 0.5f + fontSize);
        int lines = Mathf.CeilToInt(content.Length * fontSize * 0.5f / Mathf.Max(1f, width - fontSize));
        Bubble.sizeDelta = new Vector2(width, Mathf.Min(original.y, lines * fontSize * 1.2f + fontSize));
    }

    public void RemoveMaxApplied() { Measure(); Bubble.sizeDelta = original; }

    public void ResetText()
    {
        Text t = GetComponentInChildren<Text>();
        if (t != null) t.text = "";
    }
}
