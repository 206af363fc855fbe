/*
 * Holds every data list of a soil-modelling project and keeps the lists consistent as files are
 * imported, segments are edited and the active failure mechanism changes. Importers for 1D profile
 * files, D-Serie .sti and .geo geometry files, and GEF CPT or boring files pass their results
 * through shared helpers, which give each item a unique name before adding it to the matching
 * list. Soil segments live in a master list and in a filtered view. Handlers on the static data
 * events, subscribed in the constructor, keep the two in step, and FilterSegments rebuilds the
 * view whenever the mechanism or the master list changes. Segment splitting and nearest-segment
 * linking move CPTs, borings and points between segments using local offsets along each segment's
 * polyline. Validation methods scan soils, profiles and point locations and return result arrays,
 * and Dispose removes the static event subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Quarovan.DSoilModel.Data.IO;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Xsd;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;
using Quarovan.Standard.Project;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Project class that holds all components used inside a DSoilModel project.
    /// </summary>
    public class DSoilModelProject : Project, IDisposable, IDomain
    {
        /// <summary>
        /// Sentinel Xlocal written onto CPT and boring links once they have been copied to the new
        /// segment during a split. The reverse removal loops find it by comparing within
        /// geoTolerance rather than by exact equality.
        /// </summary>
        private const double noPoint = -9.999123456789e+12;
        /// <summary>
        /// Tolerance of 0.001 in coordinate units. It is used for the equal-distance test when
        /// linking, for point-by-point geometry comparison, for dropping near-duplicate vertices
        /// after a split, and for spotting the noPoint sentinel.
        /// </summary>
        private const double geoTolerance = 1e-3;

        /// <summary>
        /// IsAutoValidationEnabled - Indicates whether the (real-time) background validation is enabled.
        /// </summary>
        public const bool IsAutoValidationEnabled = true;

        /// <summary>
        /// Backing field for ParameterView; it is assigned only through the property setter, so
        /// every change is published.
        /// </summary>
        private ParameterViewSettings parameterView;
        /// <summary>
        /// Backing field for CurrentFailureMechanism. Mechanism.None means no filtering: every
        /// segment is shown and soils expose all supported mechanisms.
        /// </summary>
        private Mechanism currentFailureMechanism;

        /// <summary>
        /// These lists are readonly, so the references handed out by the properties and by
        /// GetDomain stay valid for the life of the project; only their contents change.
        /// </summary>
        private readonly List<BondStressCurve> bondStressCurves = new List<BondStressCurve>();
        private readonly List<BoringLookup1D> boringLookup1Ds = new List<BoringLookup1D>();
        private readonly List<BoringLookup2D> boringLookup2Ds = new List<BoringLookup2D>();
        private readonly List<Boring> borings = new List<Boring>();
        private readonly List<ConePenetrationTestLookup1D> cptLookup1Ds = new List<ConePenetrationTestLookup1D>();
        private readonly List<ConePenetrationTestLookup2D> cptLookup2Ds = new List<ConePenetrationTestLookup2D>();
        private readonly List<ConePenetrationTestData> cpts = new List<ConePenetrationTestData>();
        /// <summary>
        /// Filtered view of soilSegments for the current mechanism. FilterSegments rebuilds it, and
        /// DataEventPublisher_OnDataListModified copies adds and deletes made to it back into
        /// soilSegments.
        /// </summary>
        private readonly List<SoilSegment> currentSoilSegments = new List<SoilSegment>();
        private readonly List<SoilProfile1D> soilProfiles1D = new List<SoilProfile1D>();
        private readonly List<SoilProfile2D> soilProfiles2D = new List<SoilProfile2D>();
        private readonly List<SoilSegment> soilSegments = new List<SoilSegment>();
        private readonly List<SoilProfile1DLookup2D> soilprofile1DLookup2Ds = new List<SoilProfile1DLookup2D>();
        private readonly List<SpecificMechanismPointLocation> specificMechanismPointLocations = new List<SpecificMechanismPointLocation>();
        private readonly List<StressCurve> stressCurves = new List<StressCurve>();
        private readonly List<SurfaceLine2> surfaceLines = new List<SurfaceLine2>();
        /// <summary>
        /// Unlike the readonly lists above, dataSources and soils can be replaced wholesale through
        /// their property setters, which publish no change events.
        /// </summary>
        private List<DataSourceInfo> dataSources = new List<DataSourceInfo>();
        private SoilList soils = new SoilList();

        /// <summary>
        /// DSoilModelProject constructor
        /// </summary>
        public DSoilModelProject()
        {
            // Registers this instance as the static domain provider of Soil, SoilLayer and
            // SoilSegment, so those types consult the most recently constructed project.
            // ReadGeometryFromFile sets the same three values again at its end.
            Soil.DomainProvider = this;
            SoilLayer.DomainProvider = this;
            SoilSegment.DomainProvider = this;
            
            // Installs the default transformer globally. The .sti import swaps it temporarily and
            // restores the previous one afterwards.
            TransformerManager.Transformer = new DSoilModelTransformer();
            
            // DataEventPublisher's events are static, so these subscriptions keep the project
            // referenced until Dispose removes them. OnAfterChange refilters segments when a
            // segment's Mechanism changes; OnDataListModified keeps soilSegments and
            // currentSoilSegments in step.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        public ParameterViewSettings ParameterView
        {
            get
            {
                return parameterView;
            }
            set
            {
                // BeforeChange and AfterChange bracket the assignment, using an expression that
                // names the property, so listeners learn which property is about to change and
                // which has changed.
                DataEventPublisher.BeforeChange(this, x => x.ParameterView);
                parameterView = value;
                DataEventPublisher.AfterChange(this, x => x.ParameterView);
            }
        }

        public Mechanism CurrentFailureMechanism
        {
            get
            {
                return currentFailureMechanism;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "CurrentFailureMechanism");
                currentFailureMechanism = value;
                // A specific mechanism narrows Soil.Mechanisms, a static setting shared by every
                // soil, to that one value. None restores the full list from MechanismSupport.
                if (value != Mechanism.None)
                {
                    Soil.Mechanisms = new[]
                    {
                        value
                    };
                }
                else
                {
                    Soil.Mechanisms = MechanismSupport.Mechanisms;
                }

                // Filtering runs before AfterChange, so listeners reacting to the change already
                // see the rebuilt CurrentSoilSegments. FilterSegments publishes its own list event
                // for the view; the lines below publish it again, together with the soils list and
                // a full view refresh, because the soils' mechanism setting changed too.
                FilterSegments();

                DataEventPublisher.AfterChange(this, "CurrentFailureMechanism");

                DataEventPublisher.DataListModified(Soils.Soils);
                DataEventPublisher.DataListModified(CurrentSoilSegments);
                DataEventPublisher.DoRefreshView(null, null);
            }
        }

        /// <summary>
        /// Returns the live filtered list, not a copy, so callers see every rebuild made by
        /// FilterSegments.
        /// </summary>
        public List<SoilSegment> CurrentSoilSegments
        {
            get
            {
                return currentSoilSegments;
            }
        }

        /// <summary>
        /// Each list property returns the field itself. Callers that add or remove items change the
        /// project directly, and no event is published here.
        /// </summary>
        [Validate]
        public List<ConePenetrationTestData> CPTs
        {
            get
            {
                return cpts;
            }
        }

        [Validate]
        public List<Boring> Borings
        {
            get
            {
                return borings;
            }
        }

        /// <summary>
        /// The setter swaps the whole SoilList without notifying listeners, and afterwards
        /// GetDomain("Soil") returns the new list's soils.
        /// </summary>
        [Validate]
        public SoilList Soils
        {
            get
            {
                return soils;
            }
            set
            {
                soils = value;
            }
        }

        [Validate]
        public List<SoilProfile1D> SoilProfiles1D
        {
            get
            {
                return soilProfiles1D;
            }
        }

        [Validate]
        public List<SoilProfile2D> SoilProfiles2D
        {
            get
            {
                return soilProfiles2D;
            }
        }

        [Validate]
        public List<ConePenetrationTestLookup1D> CptLookup1Ds
        {
            get
            {
                return cptLookup1Ds;
            }
        }

        [Validate]
        public List<ConePenetrationTestLookup2D> CptLookup2Ds
        {
            get
            {
                return cptLookup2Ds;
            }
        }

        [Validate]
        public List<BoringLookup1D> BoringLookup1Ds
        {
            get
            {
                return boringLookup1Ds;
            }
        }

        [Validate]
        public List<BoringLookup2D> BoringLookup2Ds
        {
            get
            {
                return boringLookup2Ds;
            }
        }

        [Validate]
        public List<SpecificMechanismPointLocation> SpecificMechanismPointLocations
        {
            get
            {
                return specificMechanismPointLocations;
            }
        }

        [Validate]
        public List<SoilProfile1DLookup2D> Soilprofile1DLookup2Ds
        {
            get
            {
                return soilprofile1DLookup2Ds;
            }
        }

        [Validate]
        public List<SoilSegment> SoilSegments
        {
            get
            {
                return soilSegments;
            }
        }

        [Validate]
        public List<SurfaceLine2> SurfaceLines
        {
            get
            {
                return surfaceLines;
            }
        }
                
        [Validate]
        public List<StressCurve> StressCurves
        {
            get
            {
                return stressCurves;
            }
        }

        [Validate]
        public List<BondStressCurve> BondStressCurves
        {
            get
            {
                return bondStressCurves;
            }
        }

        /// <summary>
        /// Browsable(false) hides this list from property grids.
        /// </summary>
        [Browsable(false)]
        public List<DataSourceInfo> DataSources
        {
            get
            {
                return dataSources;
            }
            set
            {
                dataSources = value;
            }
        }

        public void ReadSoilProfiles1DFromFile(string fileName)
        {
            var soilImporter = new SosSoilProfilesImporter();
            var soilProfiles = soilImporter.ReadSoilProfiles(fileName, Soils);
            // Profiles that were read are added even when the importer also reported errors. Each
            // one keeps its name unless it clashes with an existing 1D profile.
            foreach (var profile in soilProfiles)
            {
                AddSoilProfile1DToProject(profile);
            }

            // Import errors are logged as warnings afterwards, each prefixed with the file name,
            // e.g. "a.soil : message". All messages are added inside a single InvokeAndPublish
            // call rather than one call per message.
            if (soilImporter.ErrorMessages.Count > 0)
            {
                DataEventPublisher.InvokeAndPublish(() =>
                {
                    foreach (var logMessage in soilImporter.ErrorMessages)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Warning, this, fileName + " : " + logMessage));
                    }
                });
            }
        }

        /// <summary>
        /// Reads the geometry from file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="skipSoilsWithSameName">if set to <c>true</c> Soil instances in the file which name matches a soil in the domain model won't be added to the domain model</param>
        /// <exception cref="DSoilModelProjectException">Gets thrown when the given file is no geometry file or has wrong version numbers</exception>
        public SoilProfile2D ReadGeometryFromFile(string fileName, bool skipSoilsWithSameName = false)
        {
            // The file-type and version checks run before the try block, so a
            // DSoilModelProjectException from CheckVersionInfo reaches the caller instead of being
            // logged. The extension test that follows is case-insensitive, so "DIKE.STI" takes the
            // .sti branch.
            CheckVersionInfo(fileName);

            if (fileName.ToLower().EndsWith(".sti"))
            {
                SoilProfile2D soilProfile = null;
                try
                {
                    // The previous transformer is captured so the finally block restores it
                    // whether the import returns or throws.
                    var origTransformer = TransformerManager.Transformer;
                    try
                    {
                        // use the sti file transformer while reading the file
                        TransformerManager.Transformer = new DSoilModelStiFileTransformer();

                        // Two importers read the geometry and the soils from the same .sti file.
                        soilProfile = new SoilProfile2DFromDSerieFileImporter().ConvertToSoilProfile2D(fileName);
                        var sti = new SoilsFromDSerieFileImporter();
                        var soils = sti.ReadSoils(fileName);
                        foreach (var soil in soils)
                        {
                            // Soils from an .sti file are marked not to use the default shear
                            // strength model.
                            soil.UseDefaultShearStrengthModel = false;
                        }

                        // Soils are merged before the layers are linked. The merge may rename an
                        // incoming soil to an existing soil's casing or to a unique name, or it
                        // may drop the soil as a duplicate.
                        AddSoilDataToProject(new SoilList
                        {
                            Soils = soils
                        }, skipSoilsWithSameName);

                        // The profile is named and added to the project before its layers are
                        // linked. The returned reference is the same object that was passed in.
                        soilProfile = AddSoilProfile2DToProject(fileName, soilProfile);

                        // Each layer is linked by an exact, case-sensitive name match against the
                        // soils read from this file, not against the whole project list. A layer
                        // whose name matches no soil's current name gets a null soil.
                        foreach (var soilLayer in soilProfile.Surfaces)
                        {
                            soilLayer.Soil = soils.FirstOrDefault(s => s.Name.Equals(soilLayer.Name));
                        }

                        // Yield stresses from the file become the profile's preconsolidation
                        // stresses, which ValidatePreConsolidations later checks for NaN values.
                        var yieldStresses = new YieldStressFromDSerieFileImporter().ReadYieldStressesFromFile(fileName);
                        soilProfile.PreconsolidationStresses.AddRange(yieldStresses);

                        return soilProfile;
                    }
                    finally
                    {
                        TransformerManager.Transformer = origTransformer;
                    }
                }
                catch (Exception exception)
                {
                    // Any failure in the .sti branch is logged instead of thrown. Execution then
                    // falls through to the .geo test, which fails for an .sti name, and on to the
                    // reset at the end, so the method returns null.
                    LogManager.Add(new LogMessage(LogMessageType.Error, typeof(SoilsFromDSerieFileImporter), exception.Message));
                }
            }

            if (fileName.ToLower().EndsWith(".geo"))
            {
                // The .geo importer is given the project's existing soils instead of reading soils
                // from the file.
                var importer = new SoilProfile2DFromDSerieGeoFileImporter
                {
                    Soils = soils.Soils
                };
                importer.ConvertToSoilProfile2D(fileName);
                var soilProfile2D = importer.SoilProfile2D;
                // If the importer produced no profile, the null is returned without changing the
                // project.
                if (soilProfile2D != null)
                {
                    AddSoilProfile2DToProject(fileName, soilProfile2D);
                }

                return soilProfile2D;
            }

            // Reached after an .sti failure and for unrecognised extensions. The static domain
            // providers and the default transformer are set again before null is returned.
            Soil.DomainProvider = this;
            SoilLayer.DomainProvider = this;
            SoilSegment.DomainProvider = this;

            TransformerManager.Transformer = new DSoilModelTransformer();
            
            return null;
        }

        private void CheckVersionInfo(string filename)
        {
            // Check file type
            var lines = File.ReadAllLines(filename).ToList();
            // The whole file is read into memory and passed, with its name, to the helper. The
            // helper reports the file type, which data sections are present and each section's
            // version number.
            var importerHelper = new DSerieImporterHelper();
            var dseriesFileInfo = importerHelper.ReadVersionInfo(filename,lines);

            // Check version info : throw exception when version is too new
            if (dseriesFileInfo.DSerieFileType != DSerieFileType.BaseFile && dseriesFileInfo.DSerieFileType != DSerieFileType.StochasticInput)
            {
                throw new DSoilModelProjectException(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorNoValidGeometryFile"), filename));
            }

            // Each section is checked only when it is present. The limits are inclusive: geometry
            // and yield-stress versions up to 1000 and soil versions up to 1003 pass. A soil
            // section at 1004 therefore throws with the ErrorNoValidSoilData text, with the file
            // name filled in.
            if (dseriesFileInfo.HasGeometryData && dseriesFileInfo.GeometryVersionNumber > 1000)
            {
                throw new DSoilModelProjectException(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorNoValidGeometryData"), filename));
            }

            if (dseriesFileInfo.HasSoilData && dseriesFileInfo.SoilVersionNumber > 1003)
            {
                throw new DSoilModelProjectException(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorNoValidSoilData"), filename));
            }

            if (dseriesFileInfo.HasYieldStressData && dseriesFileInfo.YieldStressVersionNumber > 1000)
            {
                throw new DSoilModelProjectException(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorNoValidYieldStressData"), filename));
            }
        }

        /// <summary>
        /// Reads GEF cpt from file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Returns <c>true</c> when file was read successfully, <c>false</c> otherwise.</returns>
        public bool ReadGefCptFromFile(string fileName)
        {
            // Returns false for a name not ending in .gef, for an importer that reported any
            // error, or for data not in NAP levels and RD coordinates. Only the last of these
            // cases is logged.
            ConePenetrationTestData cpt = null;

            if (fileName.ToLower().EndsWith(".gef"))
            {
                var ecptImporter = new GefCptFileImporter();
                ecptImporter.FillFromGefFile(fileName);
                if (ecptImporter.ErrorMessages.Count == 0)
                {
                    cpt = ecptImporter.ConePenetrationTestData;
                }
            }

            if (cpt != null)
            {
                // Both the level type and the XY system must match, so RD coordinates with a
                // non-NAP level still fail.
                if ((cpt.LevelType != CPTLevelType.NAP) || (cpt.XYCoordinateSystem != CPTXYCoordinateSystem.RD))
                {
                    var errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "gefCoordinateSystemError"), fileName);
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, errorMessage));
                    return false;
                }

                // Coordinates outside the RD bounds do not reject the file. A warning is logged, X
                // and Y are set to 0, and the CPT is still added.
                if (!IsValidRdCoordinate(cpt.X, cpt.Y))
                {
                    var warningMessage = string.Format(LocalizationManager.GetTranslatedText(this, "gefInvalidRdCoordinates"), fileName, cpt.X, cpt.Y);
                    LogManager.Add(new LogMessage(LogMessageType.Warning, null, warningMessage));
                    cpt.X = 0;
                    cpt.Y = 0;
                }
                // The name is made unique against the existing CPTs before the add, so importing
                // the same file twice adds a second CPT with a different name rather than skipping
                // it.
                UniqueNameProvider.ProvideUniqueName(cpts, cpt);
                cpts.Add(cpt);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors ReadGefCptFromFile for borings, with three differences. The project soils are
        /// passed to the importer, importer error messages are not checked, and the coordinate
        /// systems are compared as the exact strings "NAP" and "RD".
        /// </summary>
        public bool ReadGefBoringFromFile(string fileName)
        {
            Boring boring = null;

            if (fileName.ToLower().EndsWith(".gef"))
            {
                var boringImporter = new GefBoringFileImporter();
                boringImporter.FillFromGefFile(fileName, soils);
                boring = boringImporter.Boring;
            }

            if (boring != null)
            {
                if ((boring.ZcoordinateSystem != "NAP") || (boring.XyCoordinateSystem != "RD"))
                {
                    var errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "gefCoordinateSystemError"), fileName);
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, errorMessage));
                    return false;
                }

                if (!IsValidRdCoordinate(boring.X, boring.Y))
                {
                    var warningMessage = string.Format(LocalizationManager.GetTranslatedText(this, "gefInvalidRdCoordinates"), fileName, boring.X, boring.Y);
                    LogManager.Add(new LogMessage(LogMessageType.Warning, null, warningMessage));
                    boring.X = 0;
                    boring.Y = 0;
                }
                UniqueNameProvider.ProvideUniqueName(borings, boring);
                borings.Add(boring);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the soil database with its predefined soils from a *.dsoil file
        /// </summary>
        /// <param name="fileName">Filename</param>
        public void ReadSoilsFromDatabase(string fileName)
        {
            // After the database soils are merged into this project, listeners are told that the
            // soil list changed.
            DSoilModelIO.AddOldSoilDBToProject(fileName, this);
            DataEventPublisher.DataListModified(soils.Soils);
        }

        /// <summary>
        /// Reads an old project database and adds its data to this project
        /// </summary>
        /// <param name="fileName">Filename</param>
        public void ReadOldProjectFromDatabase(string fileName)
        {
            // Unlike ReadSoilsFromDatabase, no list-modified event is published here after the
            // merge.
            DSoilModelIO.AddOldProjectDataBaseToProject(fileName, this);
        }

        /// <summary>
        /// Gets the profiles.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>A all soilprofiles </returns>
        public IEnumerable<SoilProfile> GetProfiles(StochasticSoilProfile profile)
        {
            // The argument is not used. Every 1D profile, followed by every 2D profile, is copied
            // into a new list, so callers may change the result without affecting the project
            // lists.
            var items = new List<SoilProfile>();
            items.AddRange(soilProfiles1D);
            items.AddRange(soilProfiles2D);
            return items;
        }

        /// <summary>
        /// Gets the CPTS.
        /// </summary>
        /// <param name="conePenetrationTest">The cone penetration test.</param>
        /// <returns>the cone penetration tests</returns>
        public IEnumerable<ConePenetrationTestData> GetCpts(ConePenetrationTestPerSegment conePenetrationTest)
        {
            // Returns a copy of all CPTs whatever argument is passed. The other GetCpts,
            // GetBorings and GetSurfaceLines overloads below follow the same pattern for their
            // lists.
            var items = new List<ConePenetrationTestData>();
            items.AddRange(cpts);
            return items;
        }

        /// <summary>
        /// Gets the CPTS.
        /// </summary>
        /// <param name="cpt">The soil segment.</param>
        /// <returns>the cone penetration tests</returns>
        public IEnumerable<ConePenetrationTestData> GetCpts(SoilSegment cpt)
        {
            var items = new List<ConePenetrationTestData>();
            items.AddRange(cpts);
            return items;
        }

        /// <summary>
        /// Gets the borings.
        /// </summary>
        /// <param name="boring">The soil segment.</param>
        /// <returns>the borings</returns>
        public IEnumerable<Boring> GetBorings(SoilSegment boring)
        {
            var items = new List<Boring>();
            items.AddRange(borings);
            return items;
        }

        /// <summary>
        /// Gets the borings.
        /// </summary>
        /// <param name="boring">The boring per segment.</param>
        /// <returns>the borings</returns>
        public IEnumerable<Boring> GetBorings(BoringPerSegment boring)
        {
            var items = new List<Boring>();
            items.AddRange(borings);
            return items;
        }

        /// <summary>
        /// Gets the surfaceLines.
        /// </summary>
        /// <param name="surfaceLine">The surface line.</param>
        /// <returns>A all surfaceLines </returns>
        public IEnumerable<SurfaceLine2> GetSurfaceLines(SoilSegment surfaceLine)
        {
            var items = new List<SurfaceLine2>();
            items.AddRange(surfaceLines);
            return items;
        }

        /// <summary>
        /// Validation function on project level, providing a list of validation issues.
        /// </summary>
        /// <returns>Validation result list</returns>
        [Validate]
        public ValidationResult[] ValidateSoilPropertiesSpecified()
        {
            var allResults = new List<ValidationResult>();

            // Only public instance properties whose type is exactly double are checked, so
            // nullable doubles and other types are skipped.
            var doubleProperties =
                typeof (Soil).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(
                    p => p.PropertyType == typeof (double));

            foreach (var soil in Soils.Soils)
            {
                foreach (var doubleProperty in doubleProperties)
                {
                    // Only properties that Context reports as visible for this soil are checked,
                    // so a hidden parameter may stay NaN without an error.
                    if (Context.IsVisible(soil, doubleProperty.Name) == true)
                    {
                        // The boxed value is compared with double.Equals, which treats NaN as
                        // equal to NaN; a plain == test would never match. One error is produced
                        // for each soil and each unset visible property.
                        if (double.NaN.Equals(doubleProperty.GetValue(soil, null)))
                        {
                            var validationString = string.Format(LocalizationManager.GetTranslatedText(this, "ValidationNoValue"), LocalizationManager.GetTranslatedText(typeof (Soil), doubleProperty.Name));
                            allResults.Add(new ValidationResult(ValidationResultType.Error, validationString, soil));
                        }
                    }
                }
            }

            return allResults.ToArray();
        }

        /// <summary>
        /// Validation function on project level, providing a list of validation issues.
        /// </summary>
        /// <returns>Validation result list</returns>
        [Validate]
        public ValidationResult[] ValidateSpecificMechanismPointLocations()
        {
            var allResults = new List<ValidationResult>();
            
            foreach (var thisSoilProfile2D in soilProfiles2D)
            {
                // Locations are first narrowed to this 2D profile by reference, then grouped by
                // each value of the Mechanism enum.
                var profileLocations = specificMechanismPointLocations.Where(l => l.SoilProfile2D == thisSoilProfile2D).ToList();
                foreach (Mechanism thisMechanism in Enum.GetValues(typeof(Mechanism)).Cast<Mechanism>())
                {
                    var mechanismLocations = profileLocations.Where(l => l.Mechanism == thisMechanism).ToList();
                    // Mechanism.None is exempt. Example: three locations for one mechanism on one
                    // profile yield four errors, one on the profile stating the count 3 and one on
                    // each location naming the profile.
                    if (thisMechanism != Mechanism.None && mechanismLocations.Count > 1)
                    {
                        var validationString = string.Format(Standard.Language.TranslateHelper.Translate(this, "MultipleSpecificMechanismPointLocationsOnProfile"), mechanismLocations.First().ToString().ToLower(), mechanismLocations.Count);
                        allResults.Add(new ValidationResult(ValidationResultType.Error, validationString, thisSoilProfile2D));
                        foreach (var mechanismPointLocation in mechanismLocations)
                        {
                            var mechanismPointLocationMessage = string.Format(Standard.Language.TranslateHelper.Translate(this, "MultipleSpecificMechanismPointLocations"), mechanismLocations.First().ToString().ToLower(), thisSoilProfile2D.Name);
                            allResults.Add(new ValidationResult(ValidationResultType.Error, mechanismPointLocationMessage, mechanismPointLocation));
                        }
                    }                    
                }
            }
            return allResults.ToArray();
        }

        /// <summary>
        /// Validation function on project level, providing a list of validation issues.
        /// </summary>
        /// <returns>Validation result list</returns>
        [Validate]
        public ValidationResult[] ValidatePreConsolidations()
        {
            var allResults = new List<ValidationResult>();

            // Produces one warning per NaN stress, attached to its profile and naming the stress's
            // X and Y. 1D profiles are not checked.
            foreach (var soilProfile2D in soilProfiles2D)
            {
                foreach (var preconsolidationStress in soilProfile2D.PreconsolidationStresses)
                {
                    if (double.IsNaN(preconsolidationStress.StressValue))
                    {
                        var message = string.Format(Standard.Language.TranslateHelper.Translate(this, "PreconsolidationStressIsNan"), preconsolidationStress.X, preconsolidationStress.Y);
                        allResults.Add(new ValidationResult(ValidationResultType.Warning, message, soilProfile2D));
                    }
                }
            }

            return allResults.ToArray();
        }

        /// <summary>
        /// Add data from a new soillist to the project. Lookup table and probabilistic profiles are NOT copied
        /// </summary>
        /// <param name="newSoilData">soil data to be added to the project</param>
        /// <param name="skipSoilsWithSameName">if set to <c>true</c> Do not add a soil to the model with a name that already exists, but has different values.</param>
        public void AddSoilDataToProject(SoilList newSoilData, bool skipSoilsWithSameName = false)
        {
            // A null list adds nothing. Each incoming soil first has its shear strength model
            // normalised by CheckStrengthModelSoil, even if the soil is then skipped.
            if (newSoilData != null)
            {
                foreach (var considerAddingSoil in newSoilData.Soils)
                {
                    var addSoil = true;

                    CheckStrengthModelSoil(considerAddingSoil);

                    foreach (var existingSoil in soils.Soils)
                    {
                        // Names match case-insensitively, so "Clay" and "clay" count as the same
                        // name. Only the first matching soil is examined, because every branch
                        // inside ends with break.
                        if (existingSoil.Name.Equals(considerAddingSoil.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            //We have added soils with the same name. First check whether we want soils with the same name. If not don't add, otherwise continue to check for equality
                            if (skipSoilsWithSameName)
                            {
                                addSoil = false;
                                break;
                            }
                            
                            // Soils are considered the same if all deterministic values are the same
                            // Then we don't add a soil, but we need to overwrite the name of the soil because others refer to it
                            considerAddingSoil.Name = existingSoil.Name;
                            // Identical deterministic values normally mean the soil is not added.
                            // If both lists hold an aquifer flag for the pair and the flags
                            // differ, the soil is added after all; if either dictionary lacks its
                            // entry, identical values always skip the soil.
                            if (existingSoil.HasTheSameDeterministicValues(considerAddingSoil))
                            {
                                addSoil = false;

                                if (newSoilData.AquiferDictionary != null && newSoilData.AquiferDictionary.ContainsKey(considerAddingSoil))
                                {
                                    if (soils.AquiferDictionary != null && soils.AquiferDictionary.ContainsKey(existingSoil))
                                    {
                                        addSoil = soils.AquiferDictionary[existingSoil] != newSoilData.AquiferDictionary[considerAddingSoil];
                                    }
                                }
                            }

                            //We do not add a soil with the same name as another soil
                            if (!addSoil)
                            {
                                break;
                            }

                            //Give a warning message to the user that we have added soils with the same name that are not considered the same
                            LogManager.Add(new LogMessage(LogMessageType.Warning, 
                                                          this, 
                                                          string.Format(TranslateHelper.Translate(this, "DuplicateSoilName"), existingSoil.Name)));
                            break;
                        }
                    }

                    // A soil that reaches this point with a clashing name gets a unique name from
                    // ProvideUniqueName, since it was just given the existing soil's name. Its
                    // aquifer flag, if the incoming list has one, is copied under the same soil
                    // object.
                    if (addSoil)
                    {
                        UniqueNameProvider.ProvideUniqueName(soils.Soils, considerAddingSoil);
                        soils.Add(considerAddingSoil);
                        if (newSoilData.AquiferDictionary != null && newSoilData.AquiferDictionary.ContainsKey(considerAddingSoil))
                        {
                            soils.AquiferDictionary.Add(considerAddingSoil, newSoilData.AquiferDictionary[considerAddingSoil]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repairs all validation results.
        /// </summary>
        public void RepairAllValidationResults()
        {
            // Validation is paused while the current results are repaired and resumed afterwards.
            // Only results that carry a repairer are repaired.
            RealTimeBackgroundValidator.Instance.Stop();
            foreach (var result in RealTimeBackgroundValidator.ValidationResults)
            {
                if (result.Repairer != null)
                {
                    result.Repair();
                }
            }
            RealTimeBackgroundValidator.Instance.Start();
        }

        /// <summary>
        /// Updates the lists.
        /// </summary>
        public void UpdateLists()
        {
            // Rebuilds the project lists from what the segments reference, adding only objects not
            // yet present, so repeated calls create no duplicates. The order matters: profiles and
            // borings are gathered from segments before their layers' soils are collected, and
            // stress tables are gathered last, once the soil list is complete.
            foreach (var segment in soilSegments)
            {
                if (segment.StochasticSoilModel != null)
                {
                    foreach (var stochasticProfile in segment.StochasticSoilModel.StochasticSoilProfiles)
                    {
                        // Profiles are routed by runtime type; a profile that is neither 1D nor 2D
                        // is not collected.
                        if (stochasticProfile.Profile is SoilProfile1D)
                        {
                            if (!soilProfiles1D.Contains(stochasticProfile.Profile))
                            {
                                soilProfiles1D.Add((SoilProfile1D) stochasticProfile.Profile);
                            }
                        }
                        else if (stochasticProfile.Profile is SoilProfile2D)
                        {
                            if (!soilProfiles2D.Contains(stochasticProfile.Profile))
                            {
                                soilProfiles2D.Add((SoilProfile2D) stochasticProfile.Profile);
                            }
                        }
                    }
                }

                // Segment CPT and boring links contribute the underlying data objects, not the
                // per-segment link objects.
                if (segment.Cpts != null)
                {
                    foreach (var cpt in segment.Cpts)
                    {
                        if (!cpts.Contains(cpt.ConePenetrationTestData))
                        {
                            cpts.Add(cpt.ConePenetrationTestData);
                        }
                    }
                }

                if (segment.Borings != null)
                {
                    foreach (var boring in segment.Borings)
                    {
                        if (!borings.Contains(boring.Boring))
                        {
                            borings.Add(boring.Boring);
                        }
                    }
                }
            }

            // Soils are collected from layers of all profiles and borings, including those already
            // in the project before this call.
            foreach (var soilProfile1D in soilProfiles1D)
            {
                foreach (var layer in soilProfile1D.Layers)
                {
                    if (layer.Soil != null && !soils.Soils.Contains(layer.Soil))
                    {
                        soils.Add(layer.Soil);
                    }
                }
            }

            foreach (var soilProfile2D in soilProfiles2D)
            {
                foreach (SoilLayer2D layer in soilProfile2D.Surfaces)
                {
                    if (layer.Soil != null && !soils.Soils.Contains(layer.Soil))
                    {
                        soils.Add(layer.Soil);
                    }
                }
            }

            foreach (var boring in borings)
            {
                foreach (var layer in boring.BoringLayers)
                {
                    if (layer.Soil != null && !soils.Soils.Contains(layer.Soil))
                    {
                        soils.Add(layer.Soil);
                    }
                }
            }

            foreach (var soil in soils.Soils)
            {
                if (soil != null)
                {
                    // Only tables with at least one entry are registered, so an empty stress or
                    // bond stress table stays out of the curve lists.
                    if (soil.StressTable != null && soil.StressTable.SigmaTaus.Count > 0 && !stressCurves.Contains(soil.StressTable))
                    {
                        stressCurves.Add(soil.StressTable);
                    }

                    if (soil.BondStressTable != null && soil.BondStressTable.BondStresses.Count > 0 && !bondStressCurves.Contains(soil.BondStressTable))
                    {
                        bondStressCurves.Add(soil.BondStressTable);
                    }
                }
            }
        }

        /// <summary>
        /// Perform all necessary actions needed to explictly release resources that are no longer referenced by the instance.
        /// </summary>
        public void Dispose()
        {
            // Surface lines are disposed and the list is cleared before the static event handlers
            // are removed. Without these unsubscribes, the static DataEventPublisher events would
            // keep calling this project after it is discarded.
            foreach (var surfaceLine in SurfaceLines)
            {
                surfaceLine.Dispose();
            }
            surfaceLines.Clear();

            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// Activates the first data.
        /// </summary>
        public void ActivateFirstData()
        {
            // Soils take precedence: if any soil exists, the first one is selected and CPTs are
            // not considered. With no soils and no CPTs, nothing is selected.
            var firstSoil = Soils.Soils.FirstOrDefault();
            if (firstSoil != null)
            {
                DataEventPublisher.SelectionChanged(firstSoil);
                return;
            }

            var firstCpt = CPTs.FirstOrDefault();
            if (firstCpt != null)
            {
                DataEventPublisher.SelectionChanged(firstCpt);
            }
        }

        public ICollection GetDomain(string property)
        {
            // Maps a property name to the live list that supplies its allowed values. For example,
            // "SoilProfile" gives the 1D profiles and "CurrentFailureMechanism" gives all
            // supported mechanisms; any other name returns null.
            switch (property)
            {
                case "Soil":
                    return Soils.Soils;
                case "CPT":
                    return CPTs;
                case "Boring":
                    return Borings;
                case "SurfaceLine":
                    return SurfaceLines;
                case "SoilSegment":
                    return SoilSegments;
                case "SoilProfile":
                    return SoilProfiles1D;
                case "SoilProfile2D":
                    return SoilProfiles2D;
                case "StressTable":
                    return StressCurves;
                case "BondStressTable":
                    return BondStressCurves;
                case "CurrentFailureMechanism":
                    return MechanismSupport.Mechanisms;
            }

            return null;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only a change to a segment's Mechanism matters, and only while a specific mechanism
            // is active. With None the view already holds every segment, so a mechanism edit
            // cannot change it.
            if (sender is SoilSegment && e.Property == "Mechanism" && CurrentFailureMechanism != Mechanism.None)
            {
                FilterSegments();
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // A change to the master list rebuilds the whole view. Changes to the view are
            // mirrored into the master list: deleted segments are removed, and added or inserted
            // ones are appended to the end of soilSegments whatever their position in the view.
            if (sender == SoilSegments)
            {
                FilterSegments();
            }
            else if (sender == CurrentSoilSegments)
            {
                var publishEventArgs = e as DataListModifiedArgs;
                // Events on the view without DataListModifiedArgs are ignored, as are actions
                // other than Delete, Add and Insert.
                if (publishEventArgs == null) return;

                switch (publishEventArgs.Action)
                {
                    case ListModifyAction.Delete:
                        var removedSoilSegments = e.Objects.Cast<SoilSegment>().ToList();
                        foreach (var t in removedSoilSegments)
                        {
                            soilSegments.Remove(t);
                        }

                        break;
                    case ListModifyAction.Add:
                    case ListModifyAction.Insert:
                        var addedSoilSegment = e.Objects.Cast<SoilSegment>().ToList();
                        foreach (var t in addedSoilSegment)
                        {
                            soilSegments.Add(t);
                        }
                        
                        break;
                }
            }
        }
        
        private void FilterSegments()
        {
            // Clearing and refilling keeps the same list instance, so anyone holding
            // CurrentSoilSegments sees the new contents. Example: with segment A on mechanism X,
            // segment B on Y and X current, the view holds only A; with None it holds both, in
            // master-list order.
            if (CurrentFailureMechanism != Mechanism.None)
            {
                currentSoilSegments.Clear();
                currentSoilSegments.AddRange(soilSegments.Where(s => s.Mechanism == CurrentFailureMechanism));
            }
            else
            {
                currentSoilSegments.Clear();
                currentSoilSegments.AddRange(soilSegments);
            }

            DataEventPublisher.DataListModified(CurrentSoilSegments);
        }

        private void AddSoilProfile1DToProject(SoilProfile1D profile)
        {
            UniqueNameProvider.ProvideUniqueName(soilProfiles1D, profile);
            soilProfiles1D.Add(profile);
        }

        private SoilProfile2D AddSoilProfile2DToProject(string fileName, SoilProfile2D soilProfile2D)
        {
            // The profile is named after the file without its folder, so a path ending in dike.sti
            // gives "dike.sti", and the name is then made unique among the 2D profiles.
            soilProfile2D.Name = Path.GetFileName(fileName);
            UniqueNameProvider.ProvideUniqueName(soilProfiles2D, soilProfile2D);

            //Dummy geographic values
            soilProfile2D.XBegin = 0;
            // The extent runs along X from 0 to the geometry's right edge with Y fixed at 0, and
            // the location sits at the midpoint. A right edge of 80 gives XEnd 80 and Location
            // (40, 0).
            soilProfile2D.XEnd = soilProfile2D.Geometry.Right;
            soilProfile2D.YBegin = 0;
            soilProfile2D.YEnd = 0;
            soilProfile2D.Location = new GeographicPoint
                                         {
                                             X = soilProfile2D.Geometry.Right * 0.5,
                                             Y = 0
                                         };
            soilProfiles2D.Add(soilProfile2D);
            return soilProfile2D;
        }

        /// <summary>
        /// A null segment does nothing. BeforeChange is published for the segment list, the segment
        /// and its CPT and point lists. All edits then run inside InvokeWithoutPublishingEvents, so
        /// no events fire for the half-finished state. The change and list notifications follow
        /// once both halves are complete.
        /// </summary>
        public void SplitSoilSegment(SoilSegment selectedSegment, double xSplit)
        {
            SoilSegment newSegment;
            if (selectedSegment != null)
            {
                newSegment = new SoilSegment();

                DataEventPublisher.BeforeChange(SoilSegments);
                DataEventPublisher.BeforeChange(selectedSegment);
                DataEventPublisher.BeforeChange(selectedSegment.Cpts);
                DataEventPublisher.BeforeChange(selectedSegment.Points);

                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    // The new segment starts as a copy of the selected one via Assign. The three
                    // rearrange calls then move everything past xSplit from the selected segment
                    // to the new one, with offsets rebased to the split point.
                    newSegment.Assign(selectedSegment);
                    var name = selectedSegment.Name;
                    newSegment.Name = UniqueNameProvider.ProvideNewUniqueName(SoilSegments, name);
                    RearrangeSegmentCpts(selectedSegment, newSegment, xSplit);
                    RearrangeSegmentBorings(selectedSegment, newSegment, xSplit);
                    RearrangeSegmentPoints(selectedSegment, newSegment, xSplit);

                    // The new segment is placed directly after the selected one, or appended when
                    // the selected one is last. If selectedSegment is not in SoilSegments, IndexOf
                    // gives -1 and the new segment goes to the front of a non-empty list.
                    var indexSelectedSegment = SoilSegments.IndexOf(selectedSegment);
                    if (indexSelectedSegment < SoilSegments.Count - 1)
                    {
                        SoilSegments.Insert(indexSelectedSegment + 1, newSegment);
                    }
                    else
                    {
                        SoilSegments.Add(newSegment);
                    }

                    // A second unique name is requested now that the new segment's first name is
                    // in the list, so the two names differ. The selected segment takes the first
                    // new name and the new segment the second, so neither half keeps the original
                    // name.
                    var newName = UniqueNameProvider.ProvideNewUniqueName(SoilSegments, name);
                    selectedSegment.Name = newSegment.Name;
                    newSegment.Name = newName;
                });

                DataEventPublisher.AfterChange(selectedSegment.Points);
                DataEventPublisher.DataListModified(SoilSegments);
                DataEventPublisher.DataListModified(selectedSegment.Cpts);
                DataEventPublisher.DataListModified(selectedSegment.Borings);
                DataEventPublisher.DataListModified(selectedSegment.Points);

                // Both halves are reported together as the new selection, with the selected
                // segment as sender.
                DataEventPublisher.SelectionChanged(selectedSegment, new SelectionEventArgs
                                                                         {
                                                                             Objects = new object[]
                                                                                           {
                                                                                               selectedSegment, 
                                                                                               newSegment
                                                                                           }
                                                                         });
            }
        }

        public void LinkCptsAndBoringsToNearestSegment(object[] selectedObjects)
        {
            // Only CPTs and borings in the selection are linked. Selected segments restrict the
            // candidates; with none selected, every segment in SoilSegments is considered, not
            // just the filtered view.
            var cptList = selectedObjects.Where(o => o is ConePenetrationTestData).Cast<ConePenetrationTestData>().ToList();
            var boringList = selectedObjects.Where(o => o is Boring).Cast<Boring>().ToList();
            var segments = selectedObjects.Where(o => o is SoilSegment).Cast<SoilSegment>().ToList();
            if (segments.Count == 0)
            {
                segments = SoilSegments;
            }

            foreach (var cpt in cptList)
            {
                LinkItemToSegments(cpt, segments);
            }

            foreach (var boring in boringList)
            {
                LinkItemToSegments(boring, segments);
            }
        }

        private void LinkItemToSegments(IGeographic item, List<SoilSegment> segments)
        {
            // Finds the segment at the smallest distance. Ties keep the earlier segment because
            // the test is strictly less. itemOnSegment stays null only when no distance falls
            // below double.MaxValue, for example with an empty segment list.
            var minimumDistance = double.MaxValue;
            IGeographic itemOnSegment = null;
            SoilSegment containingSegment = null;

            foreach (var segment in segments)
            {
                var distance = DotSpatialGeographicAlgorithms.Distance(item, segment);
                if (distance < minimumDistance)
                {
                    minimumDistance = distance;
                    itemOnSegment = item;
                    containingSegment = segment;
                }
            }

            if (itemOnSegment != null)
            {
                SetSegmentLinkAndLocalCoordinate(containingSegment, itemOnSegment);

                // The link is then copied to segments of other mechanisms that lie at the same
                // distance and share the same geometry within geoTolerance, so one line modelled
                // for several mechanisms gets the item on each. A second segment with the same
                // mechanism and shape is not linked.
                foreach (var segment in segments)
                {
                    if (Math.Abs(DotSpatialGeographicAlgorithms.Distance(item, segment) - minimumDistance) < geoTolerance)
                    {
                        if (segment.Mechanism != containingSegment.Mechanism && segment.Points.Count == containingSegment.Points.Count && CompareGeographicStrings(segment, containingSegment))
                        {
                            SetSegmentLinkAndLocalCoordinate(segment, itemOnSegment);
                        }
                    }
                }
            }
        }

        private void SetSegmentLinkAndLocalCoordinate(SoilSegment segment, object item)
        {
            // Only point items are handled. The offset is the distance along the segment's line to
            // the point nearest the item, and it is stored as Xlocal.
            var geographicPointItem = item as IGeographicPoint;
            if (geographicPointItem != null)
            {
                var geographicPointOnSegment = DotSpatialGeographicAlgorithms.NearestPointOnGeographicString(segment, geographicPointItem);
                var offset = GeographicHelper.Instance.GetOffsetOnGeographicLineString(geographicPointOnSegment, segment);
                var cpt = item as ConePenetrationTestData;
                if (cpt != null)
                {
                    // An item already linked to this segment is left as it is; its existing Xlocal
                    // is not updated.
                    if (segment.Cpts.All(x => x.ConePenetrationTestData != cpt))
                    {
                        segment.Cpts.Add(new ConePenetrationTestPerSegment
                                                           {
                                                               ConePenetrationTestData = cpt,
                                                               Xlocal = offset
                                                           });
                    }
                }

                var boring = item as Boring;
                if (boring != null)
                {
                    if (segment.Borings.All(x => x.Boring != boring))
                    {
                        segment.Borings.Add(new BoringPerSegment
                        {
                            Boring = boring,
                            Xlocal = offset
                        });
                    }
                }
            }
        }

        private bool CompareGeographicStrings(IGeographicString geographicString1, IGeographicString geographicString2)
        {
            // Check if all geographic points are equal
            if (geographicString1.Points.Count != geographicString2.Points.Count)
            {
                return false;
            }

            // Points are compared pairwise in order, each coordinate within geoTolerance, so the
            // same line stored in reverse order compares as different. For example, (0, 0) matches
            // (0.0005, 0) but not (0.002, 0).
            for (var i = 0; i < geographicString1.Points.Count; i++)
            {
                if (Math.Abs(geographicString1.Points[i].X - geographicString2.Points[i].X) > geoTolerance)
                {
                    return false;
                }

                if (Math.Abs(geographicString1.Points[i].Y - geographicString2.Points[i].Y) > geoTolerance)
                {
                    return false;
                }
            }

            return true;
        }

        private void RearrangeSegmentCpts(SoilSegment selectedSegment, SoilSegment newSegment, double xSplit)
        {
            // A link strictly past xSplit is copied to the new segment with its offset rebased, so
            // Xlocal 40 with xSplit 25 becomes 15, and the original link is marked with noPoint; a
            // link exactly at xSplit stays. Marking first and removing afterwards avoids changing
            // the collection during the foreach, and the backward index loop keeps the remaining
            // indices valid.
            foreach (var cptPerSegment in selectedSegment.Cpts)
            {
                if (cptPerSegment.Xlocal > xSplit)
                {
                    var newcptPerSegment = new ConePenetrationTestPerSegment
                                               {
                                                   Xlocal = cptPerSegment.Xlocal - xSplit, 
                                                   ConePenetrationTestData = cptPerSegment.ConePenetrationTestData
                                               };
                    newSegment.Cpts.Add(newcptPerSegment);
                    cptPerSegment.Xlocal = noPoint;
                }
            }

            for (var i = selectedSegment.Cpts.Count - 1; i >= 0; i--)
            {
                if (Math.Abs(selectedSegment.Cpts[i].Xlocal - noPoint) < geoTolerance)
                {
                    selectedSegment.Cpts.Remove(selectedSegment.Cpts[i]);
                }
            }
        }

        private void RearrangeSegmentBorings(SoilSegment selectedSegment, SoilSegment newSegment, double xSplit)
        {
            // Uses the same two-pass move as RearrangeSegmentCpts, applied to the boring links.
            foreach (var boringPerSegment in selectedSegment.Borings)
            {
                if (boringPerSegment.Xlocal > xSplit)
                {
                    var newBoringPerSegment = new BoringPerSegment
                    {
                        Xlocal = boringPerSegment.Xlocal - xSplit,
                        Boring = boringPerSegment.Boring
                    };
                    newSegment.Borings.Add(newBoringPerSegment);
                    boringPerSegment.Xlocal = noPoint;
                }
            }

            for (var i = selectedSegment.Borings.Count - 1; i >= 0; i--)
            {
                if (Math.Abs(selectedSegment.Borings[i].Xlocal - noPoint) < geoTolerance)
                {
                    selectedSegment.Borings.Remove(selectedSegment.Borings[i]);
                }
            }
        }

        private void RearrangeSegmentPoints(SoilSegment selectedSegment, SoilSegment newSegment, double xSplit)
        {
            // The split point is found by its offset along the selected segment's line. The
            // vertices are copied into an array before the point list is cleared. The loop
            // advances i until the summed vertex distances reach xSplit, so i is the first vertex
            // at or past the split; this requires xSplit greater than 0 and no longer than the
            // line.
            var splitPoint = GeographicHelper.Instance.FindGeographicPointByOffsetOnLine(xSplit, selectedSegment);
            var geograhpicPoints = selectedSegment.Points.ToArray();
            double offset = 0;
            var i = 0;
            while (offset < xSplit)
            {
                i++;
                offset += Distance(geograhpicPoints[i], geograhpicPoints[i - 1]);
            }

            selectedSegment.Points.Clear();
            newSegment.Points.Clear();
            newSegment.Points.Add(splitPoint);
            // Vertices before i stay on the selected segment, and the rest follow the split point
            // on the new one. Example: vertices at x 0, 10, 20 and 30 on y 0 with xSplit 15 give i
            // = 2, the selected segment (0,0), (10,0), (15,0) and the new segment (15,0), (20,0),
            // (30,0).
            for (var j = 0; j < geograhpicPoints.Length; j++)
            {
                if (j < i)
                {
                    selectedSegment.Points.Add(geograhpicPoints[j]);
                }
                else
                {
                    newSegment.Points.Add(geograhpicPoints[j]);
                }
            }

            selectedSegment.Points.Add(splitPoint);
            var lastPoint = selectedSegment.Points.Count - 1;
            // When the split lands on a vertex, that point appears twice at the join. The original
            // vertex is dropped and the computed split point is kept. Example: xSplit 10 gives i =
            // 1, so the new segment starts (10,0), (10,0), (20,0) until the duplicate at index 1
            // is removed.
            if (Distance(selectedSegment.Points[lastPoint], selectedSegment.Points[lastPoint - 1]) < geoTolerance)
            {
                selectedSegment.Points.RemoveAt(lastPoint - 1);
            }

            if (Distance(newSegment.Points[0], newSegment.Points[1]) < geoTolerance)
            {
                newSegment.Points.RemoveAt(1);
            }
        }

        /// <summary>
        /// Straight-line planar distance between X/Y coordinates, used to walk the segment's
        /// vertices; (0,0) to (3,4) gives 5.
        /// </summary>
        private double Distance(IGeographicPoint point1, IGeographicPoint point2)
        {
            double dx = point2.X - point1.X;
            double dy = point2.Y - point1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        
        private void CheckStrengthModelSoil(Soil soil)
        {
            // Any model other than StressTable, SHANSEP, CPhi1DStochast and JaBb is reset to CPhi,
            // with a warning naming the soil. The four listed models pass this test unchanged, and
            // CPhi1DStochast is then converted below.
            if (soil.ShearStrengthModel != ShearStrengthModel.StressTable &&
                soil.ShearStrengthModel != ShearStrengthModel.SHANSEP &&
                soil.ShearStrengthModel != ShearStrengthModel.CPhi1DStochast &&
                soil.ShearStrengthModel != ShearStrengthModel.JaBb)
            {
                soil.ShearStrengthModel = ShearStrengthModel.CPhi;

                LogManager.Add(new LogMessage(LogMessageType.Warning, this, 
                    string.Format(LocalizationManager.GetTranslatedText(this, "UnknownStrengthModel"), soil.Name)));
            }

            // The CPhi1DStochast model is replaced by SHANSEP, with Pop switched off
            if (soil.ShearStrengthModel == ShearStrengthModel.CPhi1DStochast)
            {
                soil.ShearStrengthModel = ShearStrengthModel.SHANSEP;
                soil.UsePop = false;
            }
        }

        private bool IsValidRdCoordinate(double x, double y)
        {
            // The bounds are inclusive. (155000, 463000) passes, (-8000, 400000) fails on X, and
            // (100000, 0) fails on Y.
            return x >= -7000 && x <= 300000 && y >= 289000 && y <= 629000;
        }
    }
}
