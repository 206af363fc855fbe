/*
 * Exposes an object's properties by name. An indexer reads and writes values by name, and the
 * other members report per-property text, format, type, choices, enabling and visibility, as well
 * as list column visibility and a tab index passed by ref. Execute runs a method by name.
 */
using System;
using System.Globalization;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which exposes its properties by name.
    /// </summary>
    public interface IPropertyObject
    {
        object this[string property] { get; set; }

        string GetText(string property, CultureInfo culture);

        string GetFormat(string property);

        string[] GetProperties();

        bool HasProperty(string property);

        bool IsEnabled(string property);

        bool IsVisible(string property);

        bool IsColumnVisible(string listProperty, string columnProperty);

        Type GetType(string property);

        object[] GetChoices(string property);

        int GetActiveTabIndex(string property, ref int currentNewIndex);

        void Execute(string method);
    }
}
