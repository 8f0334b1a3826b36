// Stand-in for the Retro Printer Script asset (typewriter text): writes the given lines into the TextMesh beside it, a few characters a frame.
using System.Collections.Generic;
using UnityEngine;

// The typewriter both components share.
public abstract class RetroPrinterTypewriter : MonoBehaviour
{
    public int charactersPerFrame = 3;

    TextMesh textMesh;
    string fullText;
    int shown;

    public void StartWriteText(List<string> lines)
    {
        textMesh = GetComponent<TextMesh>();
        fullText = string.Join("\n", lines);
        shown = 0;
        textMesh.text = string.Empty;
    }

    void Update()
    {
        if (fullText == null || textMesh == null)
        {
            return;
        }
        shown = Mathf.Min(fullText.Length, shown + charactersPerFrame);
        textMesh.text = fullText.Substring(0, shown);
        if (shown == fullText.Length)
        {
            fullText = null;
        }
    }
}

public class RetroPrinterScriptBasic : RetroPrinterTypewriter
{
}

// The original counts frames rather than time; here both write a few characters a frame.
public class RetroPrinterScriptBasicUsingFrames : RetroPrinterTypewriter
{
}
