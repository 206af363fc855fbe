/*
 * Validation attribute that reports an error when a FileInfo or DirectoryInfo value points to a
 * path that does not exist on disk. A null value passes, and the error text is the translated
 * message for the matching key, formatted with the full path.
 */
using System;
using System.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExistsAttribute : ValidationAttribute
    {
        #region ValidationAttribute overrides

        public override ValidationResult[] Validate(object source, object sourceValue, string property, UnitType unitType)
        {
            if (sourceValue == null)
            {
                return new ValidationResult[0];
            }

            var isValid = false;
            string path = string.Empty;
            string translationKey = string.Empty;

            // FileInfo and DirectoryInfo are separate types, so at most one branch runs. A
            // non-null value of any other type leaves isValid false and is reported with an empty
            // key and path.
            if (sourceValue is FileInfo)
            {
                path = ((FileInfo) sourceValue).FullName;
                isValid = File.Exists(path);
                translationKey = "FileDoesntExist";
            }
            if (sourceValue is DirectoryInfo)
            {
                path = ((DirectoryInfo) sourceValue).FullName;
                isValid = Directory.Exists(path);
                translationKey = "DirectoryDoesntExist";
            }

            if (!isValid)
            {
                var message = string.Format(LocalizationManager.GetTranslatedText(GetType(),translationKey), path);
                return new[] { new ValidationResult(ValidationResultType.Error, message,source, property, string.Empty, null) };
            }
            return new ValidationResult[0];
        }

        #endregion
    }
}
