/*
 * Static entry point to the clipboard: Text forwards reads and writes to Current, which the getter
 * or setter fills with the Unity copy-buffer implementation if still null.
 */
using UnityEngine;

namespace UniClipboard
{
    public static class Clipboard
    {
        /// <summary>
        /// Assign another IClipboard before first use to replace the default.
        /// </summary>
        public static IClipboard Current = null;

        public static string Text
        {
            get
            {
                if (Current == null) Current = new UniClipboard.Clipboards.Standalone();
                return Current.GetText();
            }
            set
            {
                Debug.Log("Text");
                if (Current == null)
                {
					Debug.Log("Text 2");
                    Current = new UniClipboard.Clipboards.Standalone();
					Debug.Log("Text 3");
				}
				Debug.Log("Text 4");
				Current.SetText(value);
				Debug.Log("Text 5");
			}
        }
    }
}
