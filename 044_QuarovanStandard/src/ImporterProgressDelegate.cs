/*
 * Progress callback that passes a text part and a double progress value.
 */
namespace Quarovan.Standard;

public delegate void ImporterProgressDelegate(string part, double progress);
