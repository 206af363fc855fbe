/*
 * Tests of LocalizationManager lookups of embedded texts and unit labels in the current language.
 * CurrentLanguage is global state. The tests expect English at the start and set it back to
 * English in finally blocks, so a failed assertion does not leave Dutch for later tests.
 */
using NUnit.Framework;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class TranslationTest
    {
        [Test]
        public void TextComesFromTheEmbeddedTranslationsInTheCurrentLanguage()
        {
            try
            {
                Assert.AreEqual("is less than", LocalizationManager.GetTranslatedText(typeof(MinimumAttribute), "LessThan"));
                LocalizationManager.CurrentLanguage = LanguageType.Dutch;
                Assert.AreEqual("is kleiner dan", LocalizationManager.GetTranslatedText(typeof(MinimumAttribute), "LessThan"));
            }
            finally
            {
                // Restoring English here keeps the first assertion of other tests, which expects
                // English text, valid.
                LocalizationManager.CurrentLanguage = LanguageType.English;
            }
        }

        [Test]
        public void UnitLabelledWithAPlaceholderIsShownAsWords()
        {
            // m/hr is labelled "m/HourUnitID"; showing it in English writes that label back, which
            // must not become the text it is shown with the next time.
            try
            {
                Assert.AreEqual("m/hour", new DisplayItem(PermeabilityUnit.m_per_hr).ToString());
                // The same unit is shown twice: the second text must equal the first, which would
                // fail if showing it replaced its label.
                Assert.AreEqual("m/hour", new DisplayItem(PermeabilityUnit.m_per_hr).ToString());
                LocalizationManager.CurrentLanguage = LanguageType.Dutch;
                Assert.AreEqual("m/uur", new DisplayItem(PermeabilityUnit.m_per_hr).ToString());
            }
            finally
            {
                LocalizationManager.CurrentLanguage = LanguageType.English;
            }
        }

        [Test]
        public void UnknownIdIsReturnedAsItIs()
        {
            // An id with no translation is returned unchanged, not as an empty string or null.
            Assert.AreEqual("NoSuchText", LocalizationManager.GetTranslatedText(typeof(MinimumAttribute), "NoSuchText"));
        }
    }
}
