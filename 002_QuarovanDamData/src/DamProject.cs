using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Quarovan.Standard;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A DAM project as a file: opens and saves its data as a .damx file (XML written by the
    /// Standard XML serializer), upgrading files of older versions while opening, and clears
    /// results.
    /// </summary>
    public partial class DamProject : IDisposable, IDomain
    {
        private DamProjectData damProjectData = new DamProjectData();

        /// <summary>
        /// Where calculation files are written: in the project's folder or under the user's
        /// documents folder.
        /// </summary>
        public static ProjectPathLocation ProjectWorkingPathLocation { get; set; } = ProjectPathLocation.DocumentsFolder;

        /// <summary>
        /// A working folder the user chose; when set, it is the folder for calculation files.
        /// </summary>
        public static string UserWorkingPath { get; set; }

        /// <summary>
        /// The folder for calculation files of the project being worked on.
        /// </summary>
        public static string ProjectWorkingPath
        {
            get
            {
                if (!string.IsNullOrEmpty(UserWorkingPath))
                {
                    return UserWorkingPath;
                }
                var root = ProjectWorkingPathLocation == ProjectPathLocation.DocumentsFolder
                    ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                    : Path.GetTempPath();
                return Path.Combine(root, "DAM");
            }
        }

        /// <summary>
        /// The folder of the project file.
        /// </summary>
        public static string ProjectMap { get; set; } = "";

        public DamProjectData DamProjectData
        {
            get => damProjectData;
            set => damProjectData = value ?? new DamProjectData();
        }

        public string ProjectFileName { get; set; }

        public List<LocationJob> LocationJobs => damProjectData.LocationJobs;

        /// <summary>
        /// Reads a project file; the read data becomes this project's data. The log is cleared
        /// first, so it holds only what the opening reports.
        /// </summary>
        public DamProjectData OpenXMLProject(string fileName)
        {
            LogManager.Clear();
            var data = LoadData(fileName);
            ClearProject();
            damProjectData = data;
            ProjectFileName = fileName;
            ProjectMap = Path.GetDirectoryName(Path.GetFullPath(fileName));
            return data;
        }

        /// <summary>
        /// Writes the project data to the file. The data is a DamProject or its DamProjectData.
        /// </summary>
        public void SaveXMLProject(string fileName, object project)
        {
            var data = (project as DamProject)?.DamProjectData ?? project as DamProjectData ?? damProjectData;
            SaveData(fileName, data);
            ProjectFileName = fileName;
            ProjectMap = Path.GetDirectoryName(Path.GetFullPath(fileName));
        }

        public static void SaveData(string fileName, DamProjectData data)
        {
            using (var serializer = new XmlSerializer())
            {
                serializer.Serialize(data, fileName);
            }
        }

        /// <summary>
        /// Reads a project file of this or an older version into the current model. The design
        /// results are those kept with the scenarios.
        /// </summary>
        public static DamProjectData LoadData(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Project file not found", fileName);
            }
            var document = new XmlDocument();
            document.Load(fileName);
            DamProjectUpgrader.Upgrade(document);
            var data = new XmlDeserializer().XmlDeserializeFromString<DamProjectData>(document.OuterXml);
            foreach (var dike in data.WaterBoard.Dikes)
            {
                foreach (var location in dike.Locations)
                {
                    dike.UpdateLocation(location);
                    foreach (var scenario in location.Scenarios)
                    {
                        scenario.Location = location;
                        foreach (var result in scenario.CalculationResults)
                        {
                            result.Scenario = scenario;
                            data.DesignCalculations.Add(result);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Starts an empty project.
        /// </summary>
        public void ClearProject()
        {
            damProjectData.Dispose();
            damProjectData = new DamProjectData();
            ProjectFileName = null;
        }

        /// <summary>
        /// Drops all calculation results of the project.
        /// </summary>
        public void DeleteResults()
        {
            damProjectData.ClearResults();
        }

        /// <summary>
        /// Writes the calculation messages next to the project file, as "project.log.txt", one
        /// message a line with its type; nothing without a project file name.
        /// </summary>
        public void SaveCalculationLogToTextFile(List<LogMessage> messages, string projectFileName)
        {
            if (string.IsNullOrEmpty(projectFileName) || messages == null)
            {
                return;
            }
            var logFileName = Path.ChangeExtension(projectFileName, ".log.txt");
            File.WriteAllLines(logFileName, messages.Select(m => m.MessageType + ": " + m.Message));
        }

        /// <summary>
        /// Sets the folder of the dike's 2D soil geometries when none is set yet.
        /// </summary>
        public void AssignGeometry2DMapnameIfNotAssigned(string mapName)
        {
            var dike = damProjectData.Dike;
            if (dike != null && string.IsNullOrEmpty(dike.MapForSoilGeometries2D))
            {
                dike.MapForSoilGeometries2D = mapName;
                foreach (var location in dike.Locations)
                {
                    dike.UpdateLocation(location);
                }
            }
        }

        public void Dispose()
        {
            damProjectData.Dispose();
        }

        /// <summary>
        /// The soils of the project's dike for a layer's soil; null for other properties. The
        /// program hands the project to the soil layers and soils as their domain provider, as the
        /// soil model project hands its own.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            return property == "Soil" ? damProjectData.Dike?.DamSoils : null;
        }
    }
}
