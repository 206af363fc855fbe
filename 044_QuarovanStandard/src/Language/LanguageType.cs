namespace Quarovan.Standard.Language;

public enum LanguageType
{
    /// <summary>English language.</summary>
    English,

    /// <summary>Dutch language.</summary>
    Dutch
}
