/*
 * Reads and writes the system clipboard through Unity's GUIUtility copy buffer, implementing
 * IClipboard.
 */
using UnityEngine;

namespace UniClipboard.Clipboards
{
    public class Standalone : IClipboard
    {
        public void SetText(string value)
        {
            GUIUtility.systemCopyBuffer = value;
        }

        public string GetText()
        {
            return GUIUtility.systemCopyBuffer;
        }
    }
}
