/*
 * Contract for a clipboard backend that reads and writes plain text.
 */
namespace UniClipboard
{
    public interface IClipboard
    {
        string GetText();
        void SetText(string text);
    }
}
