/*
 * Keeps a project's soil materials together with its stress, sigma-Su and bond stress curves.
 * Edits made through Create, Remove and several property setters are wrapped in DataEventPublisher
 * BeforeChange/AfterChange calls. Create and Remove choose their branch by the exact runtime type
 * of the object passed in. Create also names new curves from per-kind counters, which
 * UpdateCounters recomputes from the names present and DecrementIndex rolls back. The constructor
 * subscribes to the publisher's data-list event so a change to the soil list is reported as a
 * change of the whole model, and Dispose removes that subscription. Methods marked [Validate]
 * check that curve rows do not decrease and that the model factor is valid for the random-field
 * option.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using Validator = Quarovan.Standard.Validation.Validator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Mathematics;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    ///  Soil model container of soil types
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.SoilModel")]
    public class SoilModel : IRepairer, IDomain,IDisposable
    {
        /// <summary>
        /// Scratch list returned by UngroupedSoilList. Its contents are thrown away and rebuilt
        /// from soils on every read, so the same instance is handed out each time.
        /// </summary>
        private readonly List<Soil> ungroupedSoilList;

        /// <summary>
        /// Filled from soils only on the first read of ResourceSoils while it is empty. Soils added
        /// or removed later are not reflected here unless this list is emptied again.
        /// </summary>
        private readonly DelegatedList<Soil> resourceSoils = new DelegatedList<Soil>();

        /// <summary>
        /// Backing store of Soils. Create, Remove, ClearData and CreateDefaultSoilLibrary change it
        /// directly; outside code reaches it through the Soils property.
        /// </summary>
        private readonly DelegatedList<Soil> soils = new DelegatedList<Soil>();
        /// <summary>
        /// Besides the public flag, Create reads this field: when it is true, every soil added gets
        /// a fixed green colour.
        /// </summary>
        private bool allowLastRowDeletion;
        private Soil defaultStabilitySoilMaterial;
        /// <summary>
        /// When true, curve validation also checks the characteristic and mean columns of each
        /// curve row.
        /// </summary>
        private bool isPseudovalue;
        /// <summary>
        /// Created in the constructor, so it is non-null unless a caller assigns null. It is only
        /// validated when ModelOption is BishopProbabilityRandomField.
        /// </summary>
        private ModelFactor modelFactor;

        /// <summary>
        /// Stress curves, as sigma as function of state variable tau
        /// </summary>
        [Validate]
        [XmlOrder(1)]
        public List<StressCurve> StressCurves { get; } = new List<StressCurve>();
        
        /// <summary>
        /// Sigma Su curves
        /// </summary>
        [Validate]
        [XmlOrder(1)]
        public List<SigmaSuCurve> SigmaSuCurves { get; } = new List<SigmaSuCurve>();

        /// <summary>
        /// Bond Stress curves, as sigma as function of state variable tau
        /// </summary>
        [Validate]
        [XmlOrder(2)]
        public List<BondStressCurve> BondStressCurves { get; } = new List<BondStressCurve>();

        /// <summary>
        /// Default shear strength model
        /// </summary>
        public ShearStrengthModel DefaultShearStrengthModel { get; set; } = ShearStrengthModel.CPhi;

        /// <summary>
        /// To give the StressCurve a unique number
        /// </summary>
        [XmlIgnore]
        public long StressCurveNameCounter { get; set; } = 1;

        /// <summary>
        /// To give the SigmaSuCurve a unique number
        /// </summary>
        [XmlIgnore]
        public long SigmaSuCurveNameCounter { get; set; } = 1;

        /// <summary>
        /// To give the BondStressCurve a unique number
        /// </summary>
        [XmlIgnore]
        public long BondStressCurveNameCounter { get; set; } = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public SoilModel()
        {
            modelFactor = new ModelFactor();
            ungroupedSoilList = new List<Soil>();
            // The handler turns a modification of the soil list into an AfterChange on this model.
            // Dispose must be called to remove this subscription, or the publisher keeps calling
            // into this instance.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// List of soil definition
        /// </summary>
        [XmlOrder(3)]
        public IList<Soil> Soils => soils;

        /// <summary>
        /// Default soil material
        /// </summary>
        [Translation("DefaultSoil"), Clearable]
        [XmlOrder(4)]
        public Soil DefaultStabilitySoilMaterial
        {
            get => defaultStabilitySoilMaterial;
            set
            {
                // Events are published only when a different reference is assigned, so
                // re-assigning the same soil raises nothing.
                if (value != defaultStabilitySoilMaterial)
                {
                    DataEventPublisher.BeforeChange(this, "DefaultStabilitySoilMaterial");
                    defaultStabilitySoilMaterial = value;
                    DataEventPublisher.AfterChange(this, "DefaultStabilitySoilMaterial");
                }
            }
        }

        /// <summary>
        /// SelectedStabilitySoilMaterial
        /// </summary>
        [XmlIgnore]
        public Soil SelectedStabilitySoilMaterial { get; set; }

        /// <summary>
        /// Allow last row deletion
        /// </summary>
        public bool AllowLastRowDeletion
        {
            get => allowLastRowDeletion;
            set
            {
                // Unlike DefaultStabilitySoilMaterial, this setter publishes the change pair even
                // when the value is unchanged.
                DataEventPublisher.BeforeChange(this, "AllowLastRowDeletion");
                allowLastRowDeletion = value;
                DataEventPublisher.AfterChange(this, "AllowLastRowDeletion");
            }
        }

        /// <summary>
        /// Model Option
        /// </summary>
        [XmlIgnore]
        public ModelOptions ModelOption { get; set; }

        /// <summary>
        /// IsPseudovalue
        /// </summary>
        public bool IsPseudovalue
        {
            get => isPseudovalue;
            set
            {
                // Publishes on every assignment, even with the same value. The flag switches the
                // extra characteristic and mean checks in both curve validators.
                DataEventPublisher.BeforeChange(this, "IsPseudovalue");
                isPseudovalue = value;
                DataEventPublisher.AfterChange(this, "IsPseudovalue");
            }
        }

        /// <summary>
        /// List of all unique materials. I.e., the layer level, or if not 'Use Layers' on the location level.
        /// </summary>
        [XmlIgnore]
        public List<Soil> UngroupedSoilList
        {
            get
            {
                // Rebuilt on each read, so callers always see the current soils in list order
                // without a separate refresh call.
                PopulateUngroupedSoilList();
                return ungroupedSoilList;
            }
        }

        /// <summary>
        /// Model factor
        /// </summary>
        public ModelFactor ModelFactor
        {
            get => modelFactor;
            set
            {
                // Skips the events when the same instance is assigned again.
                if (value != modelFactor)
                {
                    DataEventPublisher.BeforeChange(this, "ModelFactor");
                    modelFactor = value;
                    DataEventPublisher.AfterChange(this, "ModelFactor");
                }
            }
        }

        /// <summary>
        /// List with the soils needed to be shown in the resource manager
        /// </summary>
        [XmlIgnore]
        public IList<Soil> ResourceSoils
        {
            get
            {
                // Lazy one-time fill. An empty soil list leaves this empty, so the copy is retried
                // on the next read.
                if (resourceSoils.Count == 0)
                {
                    resourceSoils.AddRange(soils);
                }

                return resourceSoils;
            }
        }

        /// <summary>
        /// Create default soil library
        /// </summary>
        public void CreateDefaultSoilLibrary()
        {
            // The parameterless BeforeChange/AfterChange pair brackets the whole reset. The Create
            // calls in the fallback branch publish their own nested pairs inside it.
            DataEventPublisher.BeforeChange(this);

            soils.Clear();

            // fill with default soils in dll folder:
            var executingDllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // A file with this name next to the executing assembly replaces the built-in soils
            // entirely.
            var customDefaultFile = Path.Combine(executingDllFolder, "Default soils.xml");
            if (File.Exists(customDefaultFile))
            {
                // The serializer is built for the runtime type of the soils list, and its result
                // is appended after clearing. Deserialized soils bypass Create, so no per-soil
                // events or colour override apply to them.
                var serializer = new XmlSerializer(soils.GetType());
                var serializedData = new FileStream(customDefaultFile, FileMode.Open);
                soils.Clear();
                soils.AddRange((List<Soil>)serializer.Deserialize(serializedData));
                serializedData.Close();
            }
            else
            {
                // Fallback library of four soils. The two unit weights are given per soil, for
                // example sand 17.64 above and 19.6 below the phreatic level.
                var sand = new Soil
                {
                    Name = @"Sand",
                    Description = @"Sand",
                    Color = Color.FromArgb(255, 255, 128),
                    AbovePhreaticLevel = 17.64,
                    BelowPhreaticLevel = 19.6
                };
                // Going through Create publishes a list change for each soil. When
                // allowLastRowDeletion is true, it also overwrites the colour set above with
                // green.
                Create(sand);
                var peat = new Soil
                {
                    Name = @"Peat",
                    Description = @"Peat",
                    AbovePhreaticLevel = 10.78,
                    BelowPhreaticLevel = 15.68,
                    Color = Color.FromArgb(128, 128, 64)
                };
                Create(peat);
                var clay = new Soil
                {
                    Name = @"Clay",
                    Description = @"Clay",
                    AbovePhreaticLevel = 19.6,
                    BelowPhreaticLevel = 20.58,
                    Color = Color.FromArgb(69, 184, 95)
                };
                Create(clay);
                var gravel = new Soil
                {
                    Name = @"Gravel",
                    Description = @"Gravel",
                    AbovePhreaticLevel = 18,
                    BelowPhreaticLevel = 20,
                    Color = Color.FromArgb(158, 158, 158)
                };
                Create(gravel);
            }

            DataEventPublisher.AfterChange(this);
        }

        /// <summary>
        /// Clears the data
        /// </summary>
        public void ClearData()
        {
            // Empties the soil list without any BeforeChange/AfterChange or list-modified
            // notification. ResourceSoils keeps its earlier copy.
            soils.Clear();
        }

        /// <summary>
        /// Removes the data
        /// </summary>
        /// <param name="aList">The list.</param>
        /// <returns>Whether or not the removal has been successful.</returns>
        public bool Remove(List<Soil> aList)
        {
            // The result is overwritten on each pass, so it reports only whether the last soil in
            // the list was removed. An empty list returns false.
            var result = false;
            foreach (var soil in aList)
            {
                result = Remove(soil);
            }

            return result;
        }

        /// <summary>
        /// Copy a soil to another
        /// </summary>
        /// <param name="aStabilitySoilToBeCopied">The stability soil to be copied.</param>
        /// <param name="aStabilitySoilTobePasted">The stability soil tobe pasted.</param>
        public void CopySoil(Soil aStabilitySoilToBeCopied, Soil aStabilitySoilTobePasted)
        {
            // Copies material parameters but not the Name, so the target keeps its identity. The
            // three stochasts are passed to Assign on the target's own stochast objects rather
            // than having their references replaced.
            aStabilitySoilTobePasted.Color = aStabilitySoilToBeCopied.Color;
            aStabilitySoilTobePasted.AbovePhreaticLevel = aStabilitySoilToBeCopied.AbovePhreaticLevel;
            aStabilitySoilTobePasted.BelowPhreaticLevel = aStabilitySoilToBeCopied.BelowPhreaticLevel;
            aStabilitySoilTobePasted.Cohesion = aStabilitySoilToBeCopied.Cohesion;
            aStabilitySoilTobePasted.FrictionAngle = aStabilitySoilToBeCopied.FrictionAngle;
            aStabilitySoilTobePasted.ShearStrengthModel = aStabilitySoilToBeCopied.ShearStrengthModel;
            aStabilitySoilTobePasted.StressTable = aStabilitySoilToBeCopied.StressTable;
            aStabilitySoilTobePasted.SuTable = aStabilitySoilToBeCopied.SuTable;
            aStabilitySoilTobePasted.RatioCuPc = aStabilitySoilToBeCopied.RatioCuPc;
            aStabilitySoilTobePasted.RatioCuPcActive = aStabilitySoilToBeCopied.RatioCuPcActive;
            aStabilitySoilTobePasted.RatioCuPcPassive = aStabilitySoilToBeCopied.RatioCuPcPassive;
            aStabilitySoilTobePasted.POP = aStabilitySoilToBeCopied.POP;
            aStabilitySoilTobePasted.CuTop = aStabilitySoilToBeCopied.CuTop;
            aStabilitySoilTobePasted.CuBottom = aStabilitySoilToBeCopied.CuBottom;
            aStabilitySoilTobePasted.CuGradient = aStabilitySoilToBeCopied.CuGradient;
            aStabilitySoilTobePasted.Description = aStabilitySoilToBeCopied.Description;
            aStabilitySoilTobePasted.CorrelationCPhi = aStabilitySoilToBeCopied.CorrelationCPhi;
            aStabilitySoilTobePasted.CohesionStochast.Assign(aStabilitySoilToBeCopied.CohesionStochast);
            aStabilitySoilTobePasted.FrictionAngleStochast.Assign(aStabilitySoilToBeCopied.FrictionAngleStochast);
            aStabilitySoilTobePasted.PnStochast.Assign(aStabilitySoilToBeCopied.PnStochast);
        }

        /// <summary>
        /// Removes data from the model. I.e. a soil
        /// </summary>
        /// <param name="aData">Object to be removed</param>
        /// <param name="aValidate">Validate (before and after the removal of the object)</param>
        /// <returns>Whether or not the removal has been successful</returns>
        public bool Remove(object aData, bool aValidate = false)
        {
            // Stays false when the object is of an unhandled type or is not in the matching list.
            var result = false;

            if (aData == null)
            {
                return false;
            }

            // Matching is by exact type with GetType, so an instance of a subclass falls through
            // every branch and nothing is removed.
            if ((aData.GetType() == typeof(StressCurve)))
            {
                // For curves, the change pair is published even when the curve is not in the list.
                // The list-modified notice is sent only when something was actually removed.
                DataEventPublisher.BeforeChange(this);
                var stressCurve = aData as StressCurve;
                if (StressCurves.Contains(stressCurve))
                {
                    result = StressCurves.Remove(stressCurve);
                    DataEventPublisher.DataListModified(StressCurves);
                }
                DataEventPublisher.AfterChange(this);
            }

            else if ((aData.GetType() == typeof(SigmaSuCurve)))
            {
                DataEventPublisher.BeforeChange(this);
                var sigmaSuCurve = aData as SigmaSuCurve;
                if (SigmaSuCurves.Contains(sigmaSuCurve))
                {
                    result = SigmaSuCurves.Remove(sigmaSuCurve);
                    DataEventPublisher.DataListModified(SigmaSuCurves);
                }
                DataEventPublisher.AfterChange(this);
            }

            else if ((aData.GetType() == typeof(Soil)))
            {
                var soil = aData as Soil;
                // For soils, events are published only when the soil is present, and only the
                // "Soils" property change pair is sent.
                if (soils.Contains(soil))
                {
                    DataEventPublisher.BeforeChange(this, "Soils");
                    result = soils.Remove(soil);
                    DataEventPublisher.AfterChange(this, "Soils");
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the data
        /// </summary>
        /// <param name="aList">The curves.</param>
        /// <returns>Whether or not the removal has been successful.</returns>
        public bool Remove(List<StressCurve> aList)
        {
            // Each call resolves to Remove(object, bool), so the result reflects only the last
            // curve. An empty list gives false.
            bool result = false;
            foreach (StressCurve curve in aList)
            {
                result = Remove(curve);
            }

            return result;
        }

        /// <summary>
        /// Add an object to the model
        /// </summary>
        /// <param name="aData">Object to be created</param>
        /// <returns>Created object</returns>
        public object Create(object aData)
        {
            // Objects of any type other than the four handled ones are returned unchanged without
            // being added.
            if (aData == null)
            {
                return null;
            }

            // Exact type comparison, as in Remove. The curve is added first, then named, then the
            // list change is announced.
            if ((aData.GetType() == typeof(StressCurve)))
            {
                DataEventPublisher.BeforeChange(this);
                var stressCurve = aData as StressCurve;
                StressCurves.Add(stressCurve);
                // Postfix increment: with a counter of 1, the curve is named "Stress curve 1" and
                // the counter becomes 2.
                stressCurve.Name = "Stress curve " + (StressCurveNameCounter++);
                DataEventPublisher.DataListModified(StressCurves);
                DataEventPublisher.AfterChange(this);
            }

            if ((aData.GetType() == typeof(SigmaSuCurve)))
            {
                DataEventPublisher.BeforeChange(this);
                var sigmaSuCurve = aData as SigmaSuCurve;
                SigmaSuCurves.Add(sigmaSuCurve);
                // Uses the sigma-Su counter for the number, with the same label text as stress
                // curves.
                sigmaSuCurve.Name = "Stress curve " + (SigmaSuCurveNameCounter++);
                DataEventPublisher.DataListModified(SigmaSuCurves);
                DataEventPublisher.AfterChange(this);
            }

            if ((aData.GetType() == typeof(BondStressCurve)))
            {
                DataEventPublisher.BeforeChange(this);
                var stressCurve = aData as BondStressCurve;
                BondStressCurves.Add(stressCurve);
                // Same naming scheme with its own counter. For example, the third bond curve
                // created after counters start at 1 is "Bond Stress curve 3".
                stressCurve.Name = "Bond Stress curve " + (BondStressCurveNameCounter++);
                DataEventPublisher.DataListModified(BondStressCurves);
                DataEventPublisher.AfterChange(this);
            }

            else if ((aData.GetType() == typeof(Soil)))
            {
                // Reached only by objects of exact type Soil. This else binds to the bond-curve
                // test, and since types are exact, the earlier branches cannot match a Soil
                // anyway.
                DataEventPublisher.BeforeChange(this, "Soils");
                var soil = aData as Soil;
                soils.Add(soil);
                DataEventPublisher.DataListModified(soils);

                // For example, the sand created by CreateDefaultSoilLibrary ends up with colour
                // (69, 184, 95) instead of (255, 255, 128) when this flag is set.
                if (allowLastRowDeletion)
                {
                    soil.Color = Color.FromArgb(69,184,95);
                }
                DataEventPublisher.AfterChange(this, "Soils");
            }

            // The same reference that was passed in is returned, now held in the matching list.
            return aData;
        }

        /// <summary>
        /// Decrement counters for the named objects we add names for, e.g. stress curves.
        /// </summary>
        /// <param name="aType"></param>
        public void DecrementIndex(Type aType)
        {
            // Rolls back one name number, for example after a created curve is discarded.
            // SigmaSuCurve and any other type leave all counters unchanged.
            if (aType == typeof(StressCurve))
            {
                StressCurveNameCounter--;
                return;
            }

            if (aType == typeof(BondStressCurve))
            {
                BondStressCurveNameCounter--;
            }
        }

        /// <summary>
        /// Compares each row of each stress curve with the next row. An error is reported when a
        /// value is greater than the following one, so equal neighbours pass.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateSigmaTauCurve()
        {
            var results = new List<ValidationResult>();
            foreach (var sigmaTauCurve in StressCurves)
            {
                // The bound Count-1 lets each pass look at rows i and i+1. A curve with zero or
                // one row produces no results.
                for (int i = 0; i < sigmaTauCurve.SigmaTaus.Count-1; i++)
                {
                    // Reported rows are 1-based and name the later row of the pair. For example,
                    // at i = 0 rows 1 and 2 are compared, and a drop is reported in row 2.
                    if (ComputeDoubles.IsGreaterThan(sigmaTauCurve.SigmaTaus[i].Sigma, sigmaTauCurve.SigmaTaus[i + 1].Sigma))
                    {
                        results.Add(
                                new ValidationResult
                                (ValidationResultType.Error, sigmaTauCurve + ": Sigma not strictly increasing in row " + (i + 2),
                                 sigmaTauCurve, "Sigmas", "Not increasing", this));
                    }

                    if (ComputeDoubles.IsGreaterThan(sigmaTauCurve.SigmaTaus[i].Tau, sigmaTauCurve.SigmaTaus[i + 1].Tau))
                    {
                        results.Add(
                            new ValidationResult
                                (ValidationResultType.Error, sigmaTauCurve + ": Tau not strictly increasing in row " + (i + 2),
                                    sigmaTauCurve, "Taus", "Not increasing", this));
                    }

                    // The characteristic and mean tau columns are checked only when IsPseudovalue
                    // is set.
                    if (isPseudovalue)
                    {
                        if (ComputeDoubles.IsGreaterThan(sigmaTauCurve.SigmaTaus[i].TauCharacteristic, sigmaTauCurve.SigmaTaus[i + 1].TauCharacteristic))
                        {
                            results.Add(
                                new ValidationResult
                                    (ValidationResultType.Error, sigmaTauCurve + ": Tau characteristic not strictly increasing in row " + (i + 2),
                                        sigmaTauCurve, "TauCharacteristics", "Not increasing", this));
                        }

                        if (ComputeDoubles.IsGreaterThan(sigmaTauCurve.SigmaTaus[i].TauMean, sigmaTauCurve.SigmaTaus[i + 1].TauMean))
                        {
                            results.Add(
                                new ValidationResult
                                    (ValidationResultType.Error, sigmaTauCurve + ": Tau mean not strictly increasing in row " + (i + 2),
                                        sigmaTauCurve, "TauMeans", "Not increasing", this));
                        }
                    }

                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Same pairwise check as for stress curves, applied to sigma and Su of each sigma-Su
        /// curve, with Su characteristic and mean added when IsPseudovalue is set.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateSigmaSuCurve()
        {
            var results = new List<ValidationResult>();
            foreach (var sigmaSuCurve in SigmaSuCurves)
            {
                // As above, curves with fewer than two rows yield no errors, and i + 2 gives the
                // 1-based number of the later row.
                for (int i = 0; i < sigmaSuCurve.SigmaSus.Count - 1; i++)
                {
                    if (ComputeDoubles.IsGreaterThan(sigmaSuCurve.SigmaSus[i].Sigma, sigmaSuCurve.SigmaSus[i + 1].Sigma))
                    {
                        results.Add(
                            new ValidationResult
                                (ValidationResultType.Error, sigmaSuCurve + ": Sigma not strictly increasing in row " + (i + 2),
                                    sigmaSuCurve, "Sigmas", "Not increasing", this));
                    }

                    if (ComputeDoubles.IsGreaterThan(sigmaSuCurve.SigmaSus[i].Su, sigmaSuCurve.SigmaSus[i + 1].Su))
                    {
                        results.Add(
                            new ValidationResult
                                (ValidationResultType.Error, sigmaSuCurve + ": Su not strictly increasing in row " + (i + 2),
                                    sigmaSuCurve, "Sus", "Not increasing", this));
                    }

                    if (isPseudovalue)
                    {
                        if (ComputeDoubles.IsGreaterThan(sigmaSuCurve.SigmaSus[i].SuCharacteristic, sigmaSuCurve.SigmaSus[i + 1].SuCharacteristic))
                        {
                            results.Add(
                                new ValidationResult
                                    (ValidationResultType.Error, sigmaSuCurve + ": Su characteristic not strictly increasing in row " + (i + 2),
                                        sigmaSuCurve, "SuCharacteristics", "Not increasing", this));
                        }

                        if (ComputeDoubles.IsGreaterThan(sigmaSuCurve.SigmaSus[i].SuMean, sigmaSuCurve.SigmaSus[i + 1].SuMean))
                        {
                            results.Add(
                                new ValidationResult
                                    (ValidationResultType.Error, sigmaSuCurve + ": Su mean not strictly increasing in row " + (i + 2),
                                        sigmaSuCurve, "SuMeans", "Not increasing", this));
                        }
                    }
                }
            }
            return results.ToArray();
        }

        
        [Validate]
        public IValidationResult[] ValidateModelFactor()
        {
            var results = new List<IValidationResult>();

            // The model factor is only checked for the BishopProbabilityRandomField option.
            // Otherwise, or when modelFactor is null, an empty array is returned.
            if (ModelOption == ModelOptions.BishopProbabilityRandomField && modelFactor != null)
            {
                results.AddRange(Validator.Validate(modelFactor));
            }

            return results.ToArray();
        }

        /// <summary>
        /// Undoes the subscription made in the constructor. It does not clear the soils or curves.
        /// </summary>
        public void Dispose()
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public ICollection GetDomain(string property)
        {
            // Supplies the choices for DefaultStabilitySoilMaterial as an array snapshot of the
            // current soils. Any other property gets null.
            if (property == "DefaultStabilitySoilMaterial")
            {
                return Soils.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Handle the data list modified event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Reference comparison: only notifications whose sender is this model's own soil list
            // are forwarded, as a parameterless AfterChange on the model.
            if (sender == Soils)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        /// <summary>
        /// Create an ungrouped, unique, soil list
        /// </summary>
        private void PopulateUngroupedSoilList()
        {
            // Clearing first keeps the list from growing on repeated reads.
            ungroupedSoilList.Clear();

            foreach (var soil in Soils)
            {
                ungroupedSoilList.Add(soil);
            }
        }

        /// <summary>
        /// Dispose objects
        /// </summary>
        public void DisposeObjects() { }

        #region Load support functions

        /// <summary>
        /// Method to update the counters for curves
        /// </summary>
        public void UpdateCounters()
        {
            // Update the maximum index for stress curves
            long numberOfCurves = StressCurves.Count;
            // Starting at 0 means that names without a number leave the counter to the curve count.
            long maxValue = 0;
            // Finds the highest number GetContainingValue reports in the stress curve names. Names
            // for which it reports nothing are skipped, and the number is parsed with long.Parse.
            foreach (var curve in StressCurves)
            {
                string output = "";
                if (GeneralMathRoutines.GetContainingValue(curve.Name, ref output))
                {
                    // For example, if the numbers found are 2 and 7 with two curves, maxValue is 7
                    // > 2, so the counter becomes 8. With numbers 1 and 2, maxValue 2 is not above
                    // the count 2, so the counter becomes 3.
                    if (maxValue < long.Parse(output))
                    {
                        maxValue = long.Parse(output);
                    }
                }
            }

            // The counter takes one past the highest number found when it exceeds the curve count, and
            // otherwise count + 1. For example, three curves without numbers give a counter of 4.
            if (maxValue > numberOfCurves)
            {
                StressCurveNameCounter = maxValue + 1;
            }
            else
            {
                StressCurveNameCounter = numberOfCurves + 1;
            }

            // Update the maximum index for sigma su curves
            numberOfCurves = SigmaSuCurves.Count;
            // maxValue is reset so the highest stress curve number cannot carry over into the
            // sigma-Su counter.
            maxValue = 0;
            // Same rule as for stress curves, applied to SigmaSuCurves and
            // SigmaSuCurveNameCounter.
            foreach (var curve in SigmaSuCurves)
            {
                string output = "";
                if (GeneralMathRoutines.GetContainingValue(curve.Name, ref output))
                {
                    if (maxValue < long.Parse(output))
                    {
                        maxValue = long.Parse(output);
                    }
                }
            }

            if (maxValue > numberOfCurves)
            {
                SigmaSuCurveNameCounter = maxValue + 1;
            }
            else
            {
                SigmaSuCurveNameCounter = numberOfCurves + 1;
            }
            
            // Update the maximum index for bond curves
            numberOfCurves = BondStressCurves.Count;
            // Same rule again, applied to BondStressCurves and BondStressCurveNameCounter, with
            // maxValue reset first.
            maxValue = 0;
            foreach (var curve in BondStressCurves)
            {
                string output = "";
                if (GeneralMathRoutines.GetContainingValue(curve.Name, ref output))
                {
                    if (maxValue < long.Parse(output))
                    {
                        maxValue = long.Parse(output);
                    }
                }
            }

            if (maxValue > numberOfCurves)
            {
                BondStressCurveNameCounter = maxValue + 1;
            }
            else
            {
                BondStressCurveNameCounter = numberOfCurves + 1;
            }
        }

        #region IRepairer Members

        /// <summary>
        /// Repairs the validity of the model.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="property">The property.</param>
        /// <param name="id">The id.</param>
        public void Repair(object subject, string property, string id)
        {
        }

        /// <summary>
        /// Gets the description of the repairer.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="property">The property.</param>
        /// <param name="id">The id.</param>
        /// <returns>The descriptor.</returns>
        public string GetRepairDescription(object subject, string property, string id)
        {
            // No repair is offered, so the description is always an empty string.
            return "";
        }

        #endregion

        #endregion load support functions

    }
}
