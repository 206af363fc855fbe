/*
 * Converts an object to and from a text string.
 */
namespace Quarovan.Standard.IO
{
    public interface ITextRepresentable
    {
        string GetText();

        void SetText(string text);
    }
}
