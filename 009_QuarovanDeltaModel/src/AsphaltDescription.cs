/*
 * Describes an asphalt top layer on a subsoil spring, for use as an ISegmentDescription. Layer
 * thickness, Young's modulus, crack tension and spring constant are each held as the Mean of a
 * Stochast owned by this object. Each of those four has a double property that reads and writes
 * the Mean through TransformerManager and raises DataEventPublisher events. Nu, the two fatigue
 * parameters, the measured-crack-tension flag and Name are plain fields that notify through
 * DataEventPublisherHelper. Clone builds a new instance and copies each Stochast's settings, minus
 * a fixed list of members, onto the clone's own Stochasts.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Geotechnics;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Each stochastic quantity lives in two properties: a Stochast that stores the value as its
    /// Mean, and an XmlIgnore double that views that Mean through TransformerManager.
    /// </summary>
    public class AsphaltDescription : ISegmentDescription, ICloneable<ISegmentDescription>
    {
        #region fields

        /// <summary>
        /// Nu starts at 0.35 on every new description; the other plain fields start at their type
        /// defaults.
        /// </summary>
        private double nu = 0.35;
        private double cSpring;
        private double crackTension;
        private double fatigueParameterAlpha;
        private double fatigueParameterBeta;
        private bool isCrackTensionMeasured;
        private string name;
        private double thicknessLayer;
        private double youngsModulusLayer;

        #endregion

        #region constructors

        /// <summary>
        /// Creates the four Stochasts before any property can be read, because every double getter
        /// dereferences its Stochast's Mean and would throw on null.
        /// </summary>
        public AsphaltDescription()
        {
            // Each Stochast gets a two-element parameter array and Owner = this, which ties it
            // back to this description; crack tension alone uses a LogNormal distribution, the
            // other three use Normal.
            ThicknessLayerStochast = new Stochast(DistributionType.Normal, new double[2]) { Owner = this };
            YoungsModulusLayerStochast = new Stochast(DistributionType.Normal, new double[2]) { Owner = this };
            CrackTensionStochast = new Stochast(DistributionType.LogNormal, new double[2]) { Owner = this };
            CSpringStochast = new Stochast(DistributionType.Normal, new double[2]) { Owner = this };
        }
        #endregion

        #region properties
        [XmlIgnore]
        [UnitAttribute(UnitType.Length)]
        public double ThicknessLayer
        {
            get
            {
                // The stored Mean is passed through TransformerManager with this property's
                // selector, so the returned number can differ from the raw Mean.
                return TransformerManager.GetTransformedValue(this, s => s.ThicknessLayer, ThicknessLayerStochast.Mean);
            }
            set
            {
                // The incoming value is transformed first, and only the transformed number is
                // written to the Mean.
                double transformedValue = TransformerManager.SetTransformedValue(this, s => s.ThicknessLayer, value);
                // Events fire only on a real change: if the Mean is 0.2 and the transformed value
                // is also 0.2, neither BeforeChange nor AfterChange is raised and nothing is
                // written.
                if (transformedValue != ThicknessLayerStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, x => x.ThicknessLayer);
                    ThicknessLayerStochast.Mean = transformedValue;
                    DataEventPublisher.AfterChange(this, x => x.ThicknessLayer);
                }
            }
        }

        /// <summary>
        /// AutoAssociatedProperty pairs this Stochast with the ThicknessLayer double above;
        /// Category groups it under TopLayer together with the other layer inputs.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [TranslationAttribute("ThicknessLayer")]
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(1, 1)]
        [UnitAttribute(UnitType.Length)]
        [Category("TopLayer")]
        public Stochast ThicknessLayerStochast { get; private set; }

        [XmlIgnore]
        [UnitAttribute(UnitType.Pressure)]
        public double YoungsModulusLayer
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.YoungsModulusLayer, YoungsModulusLayerStochast.Mean);
            }
            set
            {
                double transformedValue = TransformerManager.SetTransformedValue(this, s => s.YoungsModulusLayer, value);
                if (transformedValue != YoungsModulusLayerStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, x => x.YoungsModulusLayer);
                    YoungsModulusLayerStochast.Mean = transformedValue;
                    DataEventPublisher.AfterChange(this, x => x.YoungsModulusLayer);
                }
            }
        }

        [Stochast(AutoAssociatedProperty = true)]
        [TranslationAttribute("YoungsModulusLayer")]
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(1, 2)]
        [UnitAttribute(UnitType.Pressure)]
        [Category("TopLayer")]
        public Stochast YoungsModulusLayerStochast { get; private set; }

        /// <summary>
        /// ReadOnly(true) only stops editing in a property grid; code can still assign Nu, and the
        /// setter notifies as usual.
        /// </summary>
        [PropertyOrderAttribute(1, 3)]
        [FormatAttribute("F2")]
        [UnitAttribute(UnitType.None)]
        [ReadOnly(true)]
        [Category("TopLayer")]
        public double Nu
        {
            get
            {
                return nu;
            }
            set
            {
                // SetAndNotify writes through the out reference to the field, and the selector
                // names the property in the notification.
                DataEventPublisherHelper.SetAndNotify(this, out nu, value, x => x.Nu);
            }
        }

        [PropertyOrderAttribute(1, 4)]
        [FormatAttribute("F2")]
        [UnitAttribute(UnitType.None)]
        [Category("TopLayer")]
        public double FatigueParameterAlpha
        {
            get
            {
                return fatigueParameterAlpha;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out fatigueParameterAlpha, value, x => x.FatigueParameterAlpha);
            }
        }

        [PropertyOrderAttribute(1, 5)]
        [FormatAttribute("F2")]
        [UnitAttribute(UnitType.None)]
        [Category("TopLayer")]
        public double FatigueParameterBeta
        {
            get
            {
                return fatigueParameterBeta;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out fatigueParameterBeta, value, x => x.FatigueParameterBeta);
            }
        }

        [PropertyOrderAttribute(1, 6)]
        [Category("TopLayer")]
        public bool IsCrackTensionMeasured
        {
            get
            {
                return isCrackTensionMeasured;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out isCrackTensionMeasured, value, x => x.IsCrackTensionMeasured);
            }
        }

        [XmlIgnore]
        [UnitAttribute(UnitType.Pressure)]
        public double CrackTension
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CrackTension, CrackTensionStochast.Mean);
            }
            set
            {
                double transformedValue = TransformerManager.SetTransformedValue(this, s => s.CrackTension, value);
                if (transformedValue != CrackTensionStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, x => x.CrackTension);
                    CrackTensionStochast.Mean = transformedValue;
                    DataEventPublisher.AfterChange(this, x => x.CrackTension);
                }
            }
        }

        /// <summary>
        /// Translated and formatted like the other stochasts; its distribution is LogNormal, set in
        /// the constructor.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [TranslationAttribute("CrackTension")]
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(1, 7)]
        [UnitAttribute(UnitType.Pressure)]
        [Category("TopLayer")]
        public Stochast CrackTensionStochast { get; private set; }

        [XmlIgnore]
        [UnitAttribute(UnitType.Force)]
        public double CSpring
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CSpring, CSpringStochast.Mean);
            }
            set
            {
                double transformedValue = TransformerManager.SetTransformedValue(this, s => s.CSpring, value);
                if (transformedValue != CSpringStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, x => x.CSpring);
                    CSpringStochast.Mean = transformedValue;
                    DataEventPublisher.AfterChange(this, x => x.CSpring);
                }
            }
        }

        /// <summary>
        /// CSpring is the only quantity in the Subsoil category; every other input here sits under
        /// TopLayer.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [TranslationAttribute("CSpring")]
        [FormatAttribute("F2")]
        [PropertyOrderAttribute(2, 1)]
        [UnitAttribute(UnitType.Force)]
        [Category("Subsoil")]
        public Stochast CSpringStochast { get; private set; }

        /// <summary>
        /// Name has order (0, 1), ahead of every TopLayer and Subsoil property.
        /// </summary>
        [PropertyOrderAttribute(0, 1)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out name, value, x => x.Name);
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Returns a new AsphaltDescription whose plain values and Stochast settings match this
        /// one, but whose Stochasts are new objects owned by the clone.
        /// </summary>
        public ISegmentDescription Clone()
        {
            // The initializer writes the backing fields directly, so the clone raises no change
            // events while it is filled in; its constructor has already created fresh Stochasts
            // with Owner set to the clone.
            var clone = new AsphaltDescription
            {
                name = Name,
                thicknessLayer = thicknessLayer,
                youngsModulusLayer = youngsModulusLayer,
                nu = nu,
                fatigueParameterAlpha = fatigueParameterAlpha,
                fatigueParameterBeta = fatigueParameterBeta,
                isCrackTensionMeasured = isCrackTensionMeasured,
                crackTension = crackTension,
                cSpring = cSpring,
            };
            // Names of Stochast members that CloneProperties is told to leave out. Owner is among
            // them, so each cloned Stochast keeps pointing at the clone and not at this object.
            var propertiesToIgnoreWhenCloning = new List<string>
                                                    {
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLVariation),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XmlCorrelation),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLMean),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLMinimum),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLMaximum),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLLocation),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.XMLScale),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.Location),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.Scale),
                                                        StaticReflection.GetMemberName<Stochast>(ad => ad.Owner)
                                                    };
            // Settings are copied one pair at a time, from each Stochast here onto the clone's
            // matching one. The skip list is turned into a new array for every call.
            CrackTensionStochast.CloneProperties(clone.CrackTensionStochast, propertiesToIgnoreWhenCloning.ToArray());
            YoungsModulusLayerStochast.CloneProperties(clone.YoungsModulusLayerStochast, propertiesToIgnoreWhenCloning.ToArray());
            ThicknessLayerStochast.CloneProperties(clone.ThicknessLayerStochast, propertiesToIgnoreWhenCloning.ToArray());
            CSpringStochast.CloneProperties(clone.CSpringStochast, propertiesToIgnoreWhenCloning.ToArray());

            // The four double values read from the clone come from its copied Stochasts, not from
            // the fields set in the initializer.
            return clone;
        }
        #endregion

        #endregion
    }
}
