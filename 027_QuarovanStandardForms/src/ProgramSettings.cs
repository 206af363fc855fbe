using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// The user's program options and recently used files, kept in "ProgramSettings.xml", and the
    /// chosen units, kept in "Units.xml", both in the user's application data folder.
    /// </summary>
    public class ProgramSettings : IVisibleEnabled
    {
        /// <summary>
        /// Recently used project files, the most recent first.
        /// </summary>
        public List<string> MRUFilePathList { get; } = new List<string>();

        [Label("Start up with")]
        public ProjectStartMode ProjectStartMode { get; set; } = ProjectStartMode.NewProject;

        [Label("Maximum number of calculation cores")]
        public int MaxCalculationCores { get; set; } = Environment.ProcessorCount;

        [Label("Language")]
        public LanguageType Language { get; set; } = LanguageType.English;

        /// <summary>
        /// Whether the language option is shown.
        /// </summary>
        public bool AllowLanguageSelection { get; set; } = true;

        /// <summary>
        /// Whether the calculation cores option is shown.
        /// </summary>
        public bool AllowMultiCoreSelection { get; set; } = true;

        public bool IsUserDefinedColorRadioButtonSelected { get; set; }

        /// <summary>
        /// Filter last chosen in the open file dialog (1 is the first filter).
        /// </summary>
        public int OpenFileFiterIndex { get; set; } = 1;

        public string TranslationsDirectory { get; set; } = "";

        /// <summary>
        /// The most recently used project file as stored; set by <see cref="SetStartUpFilePath"/>.
        /// </summary>
        public string LastSavedProject { get; private set; } = "";

        /// <summary>
        /// Reads the stored settings into this object and returns the stored recently used files,
        /// the oldest first. Without stored settings nothing changes and the list is empty.
        /// </summary>
        public List<string> GetSettingsOnLoad()
        {
            var root = ReadFile(SettingsFile);
            if (root == null)
            {
                return new List<string>();
            }
            ProjectStartMode = Enum.TryParse((string) root.Element(nameof(ProjectStartMode)), out ProjectStartMode mode) ? mode : ProjectStartMode;
            MaxCalculationCores = (int?) root.Element(nameof(MaxCalculationCores)) ?? MaxCalculationCores;
            Language = Enum.TryParse((string) root.Element(nameof(Language)), out LanguageType language) ? language : Language;
            IsUserDefinedColorRadioButtonSelected = (bool?) root.Element(nameof(IsUserDefinedColorRadioButtonSelected)) ?? IsUserDefinedColorRadioButtonSelected;
            OpenFileFiterIndex = (int?) root.Element(nameof(OpenFileFiterIndex)) ?? OpenFileFiterIndex;
            TranslationsDirectory = (string) root.Element(nameof(TranslationsDirectory)) ?? TranslationsDirectory;
            return root.Elements("RecentFile").Select(e => e.Value).ToList();
        }

        /// <summary>
        /// Sets <see cref="LastSavedProject"/> to the most recent stored file ("" if there is none).
        /// </summary>
        public void SetStartUpFilePath()
        {
            LastSavedProject = ReadFile(SettingsFile)?.Elements("RecentFile").Select(e => e.Value).LastOrDefault() ?? "";
        }

        /// <summary>
        /// Stores the settings and <see cref="MRUFilePathList"/> (turned to oldest first).
        /// </summary>
        public void UpdateSettingsFileOnClose()
        {
            var root = new XElement("ProgramSettings",
                new XElement(nameof(ProjectStartMode), ProjectStartMode),
                new XElement(nameof(MaxCalculationCores), MaxCalculationCores),
                new XElement(nameof(Language), Language),
                new XElement(nameof(IsUserDefinedColorRadioButtonSelected), IsUserDefinedColorRadioButtonSelected),
                new XElement(nameof(OpenFileFiterIndex), OpenFileFiterIndex),
                new XElement(nameof(TranslationsDirectory), TranslationsDirectory ?? ""),
                Enumerable.Reverse(MRUFilePathList).Select(f => new XElement("RecentFile", f)));
            WriteFile(SettingsFile, root);
        }

        /// <summary>
        /// Stores the unit the user chose for each unit type.
        /// </summary>
        public static void SaveUserUnitValues()
        {
            WriteFile(UnitsFile, new XElement("Units", UnitsManager.UnitTypeSet.Select(t =>
                new XElement("Unit", new XAttribute("Type", t), new XAttribute("User", UnitsDefinition.GetLabel(UnitsManager.GetUserUnitIndex(t)))))));
        }

        /// <summary>
        /// Applies the stored units; unknown unit types or units are skipped.
        /// </summary>
        public static void LoadUserUnitValues()
        {
            var root = ReadFile(UnitsFile);
            if (root == null)
            {
                return;
            }
            foreach (var element in root.Elements("Unit"))
            {
                if (Enum.TryParse((string) element.Attribute("Type"), out UnitType unitType) && UnitsManager.UnitTypeSet.Contains(unitType))
                {
                    var unit = UnitsManager.GetUserUnitFromString(unitType, (string) element.Attribute("User"));
                    if (unit != null)
                    {
                        UnitsManager.SetUserUnitIndex(unitType, unit);
                    }
                }
            }
        }

        public bool IsVisible(string property)
        {
            switch (property)
            {
                case nameof(Language):
                    return AllowLanguageSelection;
                case nameof(MaxCalculationCores):
                    return AllowMultiCoreSelection;
            }
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        private static string SettingsFile => Path.Combine(SettingsDirectory, "ProgramSettings.xml");

        private static string UnitsFile => Path.Combine(SettingsDirectory, "Units.xml");

        private static string SettingsDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), About.Company ?? "Quarovan", About.Product ?? "Quarovan");

        private static XElement ReadFile(string fileName)
        {
            return File.Exists(fileName) ? XElement.Load(fileName) : null;
        }

        private static void WriteFile(string fileName, XElement root)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            root.Save(fileName);
        }
    }
}
