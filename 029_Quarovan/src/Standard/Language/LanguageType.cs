namespace Quarovan.Standard.Language
{
	/// <summary>
    /// Language specification for initialization in the <see cref="LocalizationManager"/> class.
	/// </summary>
	public enum LanguageType
	{
		/// <summary>
		/// English default language type.
		/// </summary>
		English,

		/// <summary>
		/// Dutch
		/// </summary>
		Dutch
	}
}
