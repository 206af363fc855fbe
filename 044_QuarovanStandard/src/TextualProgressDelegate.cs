/*
 * Delegate that reports progress as a single text string.
 */
namespace Quarovan.Standard;

public delegate void TextualProgressDelegate(string progressText);
