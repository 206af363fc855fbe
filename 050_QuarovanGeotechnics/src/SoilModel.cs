/*
 * Keeps the soils, stress curves and bond stress curves of one model and announces changes through
 * the static DataEventPublisher, with BeforeChange raised before an edit and AfterChange after it.
 * Create and Remove pick a branch by the exact runtime type of the object passed in and add it to
 * or drop it from the matching list. For curves, Create also gives a name from a running counter,
 * which UpdateCounters can rebuild from existing names and DecrementIndex can step back.
 * CreateDefaultSoilLibrary fills the soil list from an XML file beside the assembly, or with four
 * built-in soils when that file is absent. The two validation methods check the curve points and
 * the model factor, and the handler added in the constructor stays subscribed until Dispose is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Serialization;
using Quarovan.Geotechnics;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// This is a model for a soil stack.
    /// </summary>
    public class SoilModel : IDomain, IRepairer, IDisposable
    {
        /// <summary>
        /// Backing list for BondStressCurves; the property returns this same instance, so callers
        /// can change it directly without any event being raised.
        /// </summary>
        private readonly List<BondStressCurve> bondStressCurveList = new List<BondStressCurve>();
        private readonly List<StressCurve> stressCurveList = new List<StressCurve>();
        /// <summary>
        /// Rebuilt from Soils on every read of UngroupedSoilList; the same instance is handed out
        /// each time, so a list obtained earlier sees its contents replaced on the next read.
        /// </summary>
        private readonly List<Soil> ungroupedSoilList;

        //index for auto generated description numbers
        private long bondStressCurveDescriptionCounter = 1;
        private bool allowLastRowDeletion;
        //defaults the model with CPhi as default shear strength model
        private ShearStrengthModel defaultShearStrengthModel = ShearStrengthModel.CPhi;
        /// <summary>
        /// Not serialized; holds whichever soil the caller last selected, and changing it raises no
        /// events.
        /// </summary>
        private Soil currentlySelectedStabilitySoil;
        private Soil defaultStabilitySoilMaterial;
        private ModelFactor modelFactor;
        private ModelOptions modelOption;

        /// <summary>
        /// Filled lazily from soils on the first read of ResourceSoils that finds it empty; after
        /// that it no longer follows changes to soils.
        /// </summary>
        private DelegatedList<Soil> resourceSoils = new DelegatedList<Soil>();
        private DelegatedList<Soil> soils = new DelegatedList<Soil>();
        /// <summary>
        /// Number used in the next name Create gives to a stress curve; it starts at 1, so the
        /// first curve is named "Stress curve 1".
        /// </summary>
        private long stressCurveDescriptionCounter = 1;

        /// <summary>
        /// is the model currently working with pseudo quantities
        /// </summary>
        private bool isPseudovalue;

        /// <summary>
        /// Subscribes to a static event, so the publisher keeps a reference to this model until
        /// Dispose removes the handler; ModelFactor starts as a fresh instance rather than null.
        /// </summary>
        public SoilModel()
        {
            modelFactor = new ModelFactor();
            ungroupedSoilList = new List<Soil>();
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// This stores the pairs of sigma and tau
        /// </summary>
        [ValidateAttribute]
        [XmlOrder(1)]
        public List<StressCurve> StressCurves
        {
            get { return stressCurveList; }
        }

        /// <summary>
        /// This stores the pairs of bond and tau
        /// </summary>
        [ValidateAttribute]
        [XmlOrder(2)]
        public List<BondStressCurve> BondStressCurves
        {
            get { return bondStressCurveList; }
        }

        /// <summary>
        /// All the soils for this soilstack
        /// </summary>
        [XmlOrder(3)]
        public IList<Soil> Soils
        {
            get { return soils; }
        }

        /// <summary>
        /// The default stability soil
        /// </summary>
        [Translation("DefaultSoil")]
        [Clearable]
        [XmlOrder(4)]
        public Soil DefaultStabilitySoilMaterial
        {
            get { return defaultStabilitySoilMaterial; }
            set
            {
                // Events are raised only when a different soil is set, so assigning the current
                // soil again produces no notification.
                if (value != defaultStabilitySoilMaterial)
                {
                    DataEventPublisher.BeforeChange(this, "DefaultStabilitySoilMaterial");
                    defaultStabilitySoilMaterial = value;
                    DataEventPublisher.AfterChange(this, "DefaultStabilitySoilMaterial");
                }
            }
        }
        
        /// <summary>
        /// Changing this raises no BeforeChange or AfterChange, unlike most setters here; the field
        /// starts as CPhi.
        /// </summary>
        public ShearStrengthModel DefaultShearStrengthModel
        {
            get { return defaultShearStrengthModel; }
            set { defaultShearStrengthModel = value; }
        }

        /// <summary>
        /// the currently selected stability soil
        /// </summary>
        [XmlIgnore]
        public Soil SelectedStabilitySoilMaterial
        {
            get { return currentlySelectedStabilitySoil; }
            set { currentlySelectedStabilitySoil = value; }
        }

        /// <summary>
        /// When set to true, it is not possible to delete the last row
        /// This needs to be true while using the stability modul, so there will always be at least one layer present
        /// </summary>
        public bool AllowLastRowDeletion
        {
            get { return allowLastRowDeletion; }
            // Events are raised on every assignment, even when the value does not change. While
            // this is true, Create also gives each newly added soil the colour (69, 184, 95).
            set
            {
                DataEventPublisher.BeforeChange(this, "AllowLastRowDeletion");
                allowLastRowDeletion = value;
                DataEventPublisher.AfterChange(this, "AllowLastRowDeletion");
            }
        }

        /// <summary>
        /// The model option that is used in the bishop calculation.
        /// This option is set by the code and cannot be changed by the user
        /// </summary>
        [XmlIgnore]
        public ModelOptions ModelOption
        {
            // Not serialized and raises no events; ValidateModelFactor reads it to decide whether
            // the model factor is checked at all.
            get { return modelOption; }
            set { modelOption = value; }
        }

        /// <summary>
        /// While true, ValidateSigmaTauCurve also checks TauCharacteristic and TauMean of each
        /// point.
        /// </summary>
        public bool IsPseudovalue
        {
            get { return isPseudovalue; }
            set
            {
                DataEventPublisher.BeforeChange(this, "IsPseudovalue");
                isPseudovalue = value;
                DataEventPublisher.AfterChange(this, "IsPseudovalue");
            }
        }

        [XmlIgnore]
        public List<Soil> UngroupedSoilList
        {
            get
            {
                // The list is refilled before each read, so it mirrors Soils as it stands at the
                // moment of the call.
                PopulateUngroupedSoilList();
                return ungroupedSoilList;
            }
        }

        public ModelFactor ModelFactor
        {
            get { return modelFactor; }
            set
            {
                if (value != modelFactor)
                {
                    DataEventPublisher.BeforeChange( this, "ModelFactor" );
                    modelFactor = value;
                    DataEventPublisher.AfterChange( this, "ModelFactor" );
                }
            }
        }

        /// <summary>
        /// Used when new stress curves are created, to generate curve names
        /// </summary>
        [XmlIgnore]
        public long StressCurveNameCounter
        {
            // Setting this changes the number in the next created curve name; UpdateCounters
            // overwrites it from the existing names.
            get { return stressCurveDescriptionCounter; }
            set { stressCurveDescriptionCounter = value; }
        }

        /// <summary>
        /// Used when new bond stress curves are created, to generate curve names
        /// </summary>
        [XmlIgnore]
        public long BondStressCurveNameCounter
        {
            get { return bondStressCurveDescriptionCounter; }
            set { bondStressCurveDescriptionCounter = value; }
        }

        /// <summary>
        /// This list references the xml files that contains the soil properties
        /// </summary>
        [XmlIgnore]
        public IList<Soil> ResourceSoils
        {
            get
            {
                // When soils is empty too, nothing is added and the check runs again on the next
                // read; once filled, later additions to soils are not copied over.
                if (resourceSoils.Count == 0)
                {
                    resourceSoils.AddRange(soils);
                }
                return resourceSoils;
            }
        }
        
        public void DisposeObjects()
        {
        }

        #region Copy & paste functions

        /// <summary>
        /// Run trough all bondpoints and sigma taus and update the stressCurveCounter
        /// </summary>
        public void UpdateCounters()
        {
            // max starts as the curve count so that, when no name yields a larger number, the next
            // name is one past the count.
            long max = stressCurveList.Count;
            long current = 0;
            foreach (StressCurve sc in stressCurveList)
            {
                string result = "";
                // The helper writes into result through ref; long.Parse throws if that text is not
                // a valid long, and the value is parsed again on the next line when it beats the
                // current maximum.
                if (GeneralMathRoutines.GetContainingValue(sc.Name, ref result) && (current < long.Parse(result)))
                {
                    current = long.Parse(result);
                }
            }
            // Sets the next name number from the largest number found in existing curve names, or
            // from the list count plus one, whichever applies. Example: three curves named "Stress
            // curve 1", "Stress curve 2" and "Stress curve 7" give current 7 and max 3, so the
            // counter becomes 8. With two curves whose names hold no number, the counter becomes
            // 3. When the largest number wins, the counter is set one past that number.
            stressCurveDescriptionCounter = current > max ? current + 1 : max + 1;

            // Same pass for bond stress curves, with its own count and maximum; the two counters
            // are computed independently.
            max = bondStressCurveList.Count;
            current = 0;
            foreach (BondStressCurve bs in bondStressCurveList)
            {
                string result = "";
                if (GeneralMathRoutines.GetContainingValue(bs.Name, ref result) && (current < long.Parse(result)))
                {
                    current = long.Parse(result);
                }
            }
            // Example: four bond curves whose largest name number is 2 give max 4 and a counter of
            // 5.
            bondStressCurveDescriptionCounter = current > max ? current + 1 : max + 1;
        }

        #endregion

        public void Repair(object subject, string property, string id)
        {
            return;
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            return "";
        }

        public void CreateDefaultSoilLibrary()
        {
            // BeforeChange and AfterChange bracket the whole reload, whichever branch runs,
            // although the built-in soils are each added through Create, which raises its own
            // events as well.
            DataEventPublisher.BeforeChange(this);
            soils.Clear();
            // The file is looked up in the directory of the running assembly, not in the working
            // directory.
            var dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var file = System.IO.Path.Combine(dir, "Default soils.xml");
            if (System.IO.File.Exists(file))
            {
                // create a new object that will handle the serializing
                XmlSerializer ser = new XmlSerializer(soils.GetType());
                System.IO.FileStream fStream = new System.IO.FileStream(file, System.IO.FileMode.Open);
                // DTD processing is prohibited and no resolver is set, so the reader does not
                // fetch external entities while reading the file.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                // The deserialized list replaces the current soils as a whole; the stream is
                // closed only after the soils have been added.
                var tempSoils = (List<Soil>)ser.Deserialize(XmlReader.Create(fStream, readerSettings));
                soils.Clear();
                soils.AddRange(tempSoils);
                fStream.Close();
            }
            else
            {
                // Without the file, four soils are added through Create, so each passes through
                // its Soil branch and is recoloured there when AllowLastRowDeletion is true.
                Soil aSoil = new Soil
                                 {
                                     Name = "Sand", 
                                     Description = "Sand", 
                                     Color = System.Drawing.Color.FromArgb(255, 255, 128), 
                                     AbovePhreaticLevel = 17.64, 
                                     BelowPhreaticLevel = 19.6,
                                 };
                Create(aSoil);
                Soil aSoil2 = new Soil
                                  {
                                      Name = "Peat",
                                      Description = "Peat",
                                      AbovePhreaticLevel = 10.78,
                                      BelowPhreaticLevel = 15.68,
                                      Color = System.Drawing.Color.FromArgb(128, 128, 64),
                                  };
                Create(aSoil2);

                Soil aSoil3 = new Soil
                {
                    Name = "Clay",
                    Description = "Clay",
                    AbovePhreaticLevel = 19.60,
                    BelowPhreaticLevel = 20.58,
                    Color = System.Drawing.Color.FromArgb(69, 184, 95)
                };
                Create(aSoil3);

                Soil aSoil4 = new Soil
                                  {
                                      Name = "Gravel", 
                                      Description = "Gravel",
                                      AbovePhreaticLevel = 18.0,
                                      BelowPhreaticLevel = 20.0,
                                      Color = System.Drawing.Color.FromArgb(158, 158, 158)
                                  };
                Create(aSoil4);
            }
            DataEventPublisher.AfterChange(this);
        }

        public void ClearData()
        {
            // Raises no change events, unlike CreateDefaultSoilLibrary; only the soil list is
            // emptied, while curves and counters stay.
            soils.Clear();
        }

        /// <summary>
        /// Removes the objects of the given list from this model.
        /// </summary>
        /// <param name="aList">The objectlist that you want to remove</param>
        /// <returns>Boolean that indicates if removing was a success</returns>
        public bool Remove(List<Soil> aList)
        {
            // Each soil goes to Remove(object); the value returned is that of the last soil only,
            // and an empty list gives false.
            bool result = false;
            foreach (Soil stabilityModel in aList)
            {
                result = Remove(stabilityModel);
            }
            return result;
        }

        /// <summary>
        /// This copies a soil to a different soil
        /// </summary>
        /// <param name="aStabilitySoilToBeCopied"></param>
        /// <param name="aStabilitySoilTobePasted"></param>
        public void CopySoil(Soil aStabilitySoilToBeCopied, Soil aStabilitySoilTobePasted)
        {
            // Every listed property is copied onto the existing target; Name is not copied, so the
            // target keeps its own name.
            aStabilitySoilTobePasted.Color = aStabilitySoilToBeCopied.Color;
            aStabilitySoilTobePasted.AbovePhreaticLevel = aStabilitySoilToBeCopied.AbovePhreaticLevel;
            aStabilitySoilTobePasted.BelowPhreaticLevel = aStabilitySoilToBeCopied.BelowPhreaticLevel;
            aStabilitySoilTobePasted.Cohesion = aStabilitySoilToBeCopied.Cohesion;
            aStabilitySoilTobePasted.FrictionAngle = aStabilitySoilToBeCopied.FrictionAngle;
            aStabilitySoilTobePasted.ShearStrengthModel = aStabilitySoilToBeCopied.ShearStrengthModel;
            aStabilitySoilTobePasted.StressTable = aStabilitySoilToBeCopied.StressTable;
            aStabilitySoilTobePasted.RatioCuPc = aStabilitySoilToBeCopied.RatioCuPc;
            aStabilitySoilTobePasted.RatioCuPcActive = aStabilitySoilToBeCopied.RatioCuPcActive;
            aStabilitySoilTobePasted.RatioCuPcPassive = aStabilitySoilToBeCopied.RatioCuPcPassive;
            aStabilitySoilTobePasted.POP = aStabilitySoilToBeCopied.POP;
            aStabilitySoilTobePasted.CuTop = aStabilitySoilToBeCopied.CuTop;
            aStabilitySoilTobePasted.CuBottom = aStabilitySoilToBeCopied.CuBottom;
            aStabilitySoilTobePasted.CuGradient = aStabilitySoilToBeCopied.CuGradient;
            aStabilitySoilTobePasted.Description = aStabilitySoilToBeCopied.Description;
            aStabilitySoilTobePasted.CorrelationCPhi = aStabilitySoilToBeCopied.CorrelationCPhi;
            // The three stochasts are copied through Assign into the target's own stochast objects
            // rather than by swapping references.
            aStabilitySoilTobePasted.CohesionStochast.Assign(aStabilitySoilToBeCopied.CohesionStochast);
            aStabilitySoilTobePasted.FrictionAngleStochast.Assign(aStabilitySoilToBeCopied.FrictionAngleStochast);
            aStabilitySoilTobePasted.PnStochast.Assign(aStabilitySoilToBeCopied.PnStochast);
        }

        public bool Remove(object aData, bool aValidate = false)
        {
            bool removed = false;
            // A null argument returns false without raising any event.
            if (aData == null) return false;

            // Exact type comparison is used, so a subclass of StressCurve or Soil matches no
            // branch and nothing is removed.
            if (aData.GetType() == typeof (StressCurve))
            {
                // For curves the events are raised even when the curve is not in the list; for
                // soils, below, they are raised only when the soil is found.
                DataEventPublisher.BeforeChange(this);
                StressCurve curve = aData as StressCurve;
                if (stressCurveList.Contains(curve))
                {
                    removed = stressCurveList.Remove(curve);
                    // The list itself is passed as the sender of the list notification.
                    DataEventPublisher.DataListModified(stressCurveList);
                }
                DataEventPublisher.AfterChange(this);
            }
            else if (aData.GetType() == typeof (BondStressCurve))
            {
                DataEventPublisher.BeforeChange(this);
                var bondCurve = aData as BondStressCurve;
                if (bondStressCurveList.Contains(bondCurve))
                {
                    removed = bondStressCurveList.Remove(bondCurve);
                    DataEventPublisher.DataListModified(bondStressCurveList);
                }
                DataEventPublisher.AfterChange(this);
            }
            else if (aData.GetType() == typeof (Soil))
            {
                Soil stabilitySoilItem = aData as Soil;
                if (Soils.Contains(stabilitySoilItem ))
                {
                    DataEventPublisher.BeforeChange(this, "Soils");
                    removed = Soils.Remove(stabilitySoilItem );
                    DataEventPublisher.AfterChange(this, "Soils");
                }
            }

            return removed;
        }

        /// <summary>
        /// Removes the objects of the given list from this model.
        /// </summary>
        /// <param name="aList">The objectlist that you want to remove</param>
        /// <returns>Boolean that indicates if removing was a success</returns>
        public bool Remove(List<StressCurve> aList)
        {
            // Like the soil overload, the result reflects only the last curve; an empty list gives
            // false.
            bool result = false;
            foreach (StressCurve stressCurve in aList)
            {
                result = Remove(stressCurve);
            }
            return result;
        }
        
        /// <summary>
        /// Creates a new object
        /// </summary>
        /// <param name="aData"> The object that you want to create. </param>
        /// <returns>The created object or null when an error was found </returns>
        public object Create(object aData)
        {
            // A null argument returns null; an object of any other type is returned unchanged and
            // added nowhere.
            if (aData == null) return null;

            if (aData.GetType() == typeof (StressCurve))
            {
                DataEventPublisher.BeforeChange(this);
                StressCurve sc = aData as StressCurve;
                // The curve is added before it is named, and the counter is post-incremented: with
                // the counter at 3 the curve becomes "Stress curve 3" and the counter 4. Any name
                // the caller set is overwritten.
                stressCurveList.Add(sc);
                sc.Name = "Stress curve " + (stressCurveDescriptionCounter++);
                DataEventPublisher.DataListModified(stressCurveList);
                DataEventPublisher.AfterChange(this);
            }

            // Starts a separate if chain, so a StressCurve handled above is tested again here but
            // matches neither this branch nor the Soil branch.
            if (aData.GetType() == typeof(BondStressCurve))
            {
                DataEventPublisher.BeforeChange(this);
                var bs = aData as BondStressCurve;
                bondStressCurveList.Add(bs);
                bs.Name = "Bond Stress curve " + (bondStressCurveDescriptionCounter++);
                DataEventPublisher.DataListModified(bondStressCurveList);
                DataEventPublisher.AfterChange(this);
            }
            else if (aData.GetType() == typeof (Soil))
            {
                // Soils get no generated name; Name, Description and the other values are kept as
                // passed in.
                DataEventPublisher.BeforeChange(this, "Soils");
                Soil stabilitySoilItem = aData as Soil;
                Soils.Add(stabilitySoilItem );
                // Passing soils here lets DataEventPublisher_OnDataListModified recognise a soil
                // list notification by comparing the sender with Soils by reference.
                DataEventPublisher.DataListModified(soils);
                if (allowLastRowDeletion)
                {
                    stabilitySoilItem.Color = System.Drawing.Color.FromArgb(69, 184, 95);
                }

                DataEventPublisher.AfterChange(this, "Soils");
            }
            return aData;
        }

        /// <summary>
        /// Steps back the name counter that Create advanced, so the next curve of that type reuses
        /// the last number; after "Stress curve 4" was created the counter is 5, and one call
        /// returns it to 4. Any other type leaves both counters untouched.
        /// </summary>
        public void DecrementIndex(Type aType)
        {
            if (aType == typeof (StressCurve))
            {
                stressCurveDescriptionCounter--;
            } 
            else if (aType == typeof (BondStressCurve))
            {
                bondStressCurveDescriptionCounter--;
            }
        }

        [Validate]
        public ValidationResult[] ValidateSigmaTauCurve()
        {
            List<ValidationResult> result = new List<ValidationResult>();
            foreach (StressCurve sc in StressCurves)
            {
                // Each point is compared with the next one, so curves with zero or one point give
                // no result; index 0 compares rows 1 and 2 and reports row 2.
                for (int index = 0; index < sc.SigmaTaus.Count - 1; index++)
                {
                    // Only a drop from one row to the next is reported; equal neighbouring values
                    // raise no error.
                    if (ComputeDoubles.IsGreaterThan(sc.SigmaTaus[index].Sigma, sc.SigmaTaus[index + 1].Sigma))
                    {
                        result.Add(new ValidationResult(
                                       ValidationResultType.Error,
                                       sc + ": Sigma not strictly increasing in row " + (index + 2),
                                       sc, "Sigmas",
                                       "Not increasing", this));
                    }

                    if (ComputeDoubles.IsGreaterThan(sc.SigmaTaus[index].Tau, sc.SigmaTaus[index + 1].Tau))
                    {
                        result.Add(new ValidationResult(
                                       ValidationResultType.Error,
                                       sc + ": Tau not strictly increasing in row " + (index + 2),
                                       sc, "Taus",
                                       "Not increasing", this));
                    }

                    // The characteristic and mean taus are checked only while the model works with
                    // pseudo values.
                    if (isPseudovalue)
                    {
                        if (ComputeDoubles.IsGreaterThan(sc.SigmaTaus[index].TauCharacteristic, sc.SigmaTaus[index + 1].TauCharacteristic))
                        {
                            result.Add(new ValidationResult(
                                ValidationResultType.Error,
                                sc + ": Tau characteristic not strictly increasing in row " + (index + 2),
                                sc, "TauCharacteristics",
                                "Not increasing", this));
                        }

                        if (ComputeDoubles.IsGreaterThan(sc.SigmaTaus[index].TauMean, sc.SigmaTaus[index + 1].TauMean))
                        {
                            result.Add(new ValidationResult(
                                ValidationResultType.Error,
                                sc + ": Tau mean not strictly increasing in row " + (index + 2),
                                sc, "TauMeans",
                                "Not increasing", this));
                        }
                    }
                }
            }

            return result.ToArray();
        }

        [Validate]
        public IValidationResult[] ValidateModelFactor()
        {
            var result = new List<IValidationResult>();
            // The model factor is validated only for the random-field Bishop probability option;
            // for any other option, or a null factor, an empty array is returned.
            if (ModelOption == ModelOptions.BishopProbabilityRandomField && modelFactor != null)
            {
                result.AddRange(Validator.Validate(modelFactor));
            }
            return result.ToArray();
        }

        public void Dispose()
        {
            // Removes the handler added in the constructor; without this call the static publisher
            // keeps a reference to this model and keeps calling into it.
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Supplies the choices for DefaultStabilitySoilMaterial as a snapshot array of the current
        /// soils; any other property name returns null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "DefaultStabilitySoilMaterial":
                    return Soils.ToArray();
                default:
                    return null;
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Compares by reference with the soils list, which Create passes to DataListModified;
            // notifications for the curve lists are ignored here.
            if (sender == Soils)
            {
                // Raises AfterChange for the whole model, with no property name, in addition to
                // the events of the operation that changed the list.
                DataEventPublisher.AfterChange(this);
            }
        }

        private void PopulateUngroupedSoilList()
        {
            // Cleared first so that repeated reads do not pile up duplicate entries.
            ungroupedSoilList.Clear();
            foreach (Soil soil in Soils)
            {
                ungroupedSoilList.Add(soil);
            }
        }
    }
}
