/*
 * Edits file and folder paths for properties typed FileInfo, DirectoryInfo or FileSystemInfo,
 * passing the property's label, description and existence requirement to the EditFileInfo
 * extension and returning the string it gives back.
 */
using System.IO;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Handler for file based properties.
    /// </summary>
    public class FileButtonHandler: IButtonEditHandler
    {
        public bool CanHandle(BindPropertyInfo property)
        {
            return property.PropertyType == typeof(FileInfo) || property.PropertyType == typeof(DirectoryInfo) || property.PropertyType == typeof(FileSystemInfo);
        }

        public string Handle(BindPropertyInfo property, string value, string format)
        {
            // A FileSystemInfo property is treated as a folder when its format reads directory or
            // folder in any letter case.
            var directory = property.PropertyType == typeof (DirectoryInfo) ||
                            (property.PropertyType == typeof (FileSystemInfo) &&
                             (property.GetFormat(null).ToLower() == "directory" ||
                              property.GetFormat(null).ToLower() == "folder"));
            return value.EditFileInfo(format, property.GetLabel(null), property.GetDescription(null), directory,
                                      property.ShouldExist());
        }
    }
}
