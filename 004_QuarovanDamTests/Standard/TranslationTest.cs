using NUnit.Framework;
using Quarovan.Standard.Language;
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
                LocalizationManager.CurrentLanguage = LanguageType.English;
            }
        }

        [Test]
        public void UnknownIdIsReturnedAsItIs()
        {
            Assert.AreEqual("NoSuchText", LocalizationManager.GetTranslatedText(typeof(MinimumAttribute), "NoSuchText"));
        }
    }
}
