/*
 * Converts a parsed reliability-calculation XML output into a domain DesignPoint, with the
 * conversion driven by CreateDesignPoint. It first pairs the XML input stochasts with the model's
 * stochasts by position, so that alpha values naming an XML stochast can be tied back to domain
 * objects. It then fills version details, copies convergence and probability figures, and builds
 * the minimum-safety sliding curve with its slices. Alphas and any per-method reliability slip
 * planes follow, and last the output messages go onto the reliability model. Optional XML values
 * are only copied when their "Specified" flag is set, so absent values keep the domain object's
 * defaults.
 */
namespace Quarovan.MacroStability.Reliability.XmlConversion
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Data;
    using global::Quarovan.Geo.Common.Geometry;
    using global::Quarovan.Geo.Common.Standard;
    using Io.XmlInput;
    using Io.XmlOutput;
    using Domain = global::Quarovan.MacroStability.Data;
    using NailOutput = global::Quarovan.MacroStability.Data.NailOutput;
    using SlidingCurve = global::Quarovan.MacroStability.Data.SlidingCurve;
    using GeometryPoint = global::Quarovan.Geo.Common.Geometry.GeometryPoint;
    using Point2D = global::Quarovan.Geo.Common.Geometry.Point2D;
    using VersionInfoType = Quarovan.MacroStability.Reliability.Io.XmlOutput.VersionInfoType;

    #endregion

    public class FillDomainFromXmlOutput
    {
        /// <summary>
        /// Returns a new design point, but also writes the output messages into
        /// reliabilityModel.LogMessages and returns version details through modelVersionInfo. It
        /// expects reliabilityInputModel to be the input that produced reliabilityOutput, with its
        /// stochasts in the same order as reliabilityModel.Stochasts.
        /// </summary>
        public static DesignPoint CreateDesignPoint(ReliabilityOutputType reliabilityOutput,
            ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInputModel,
            out VersionInfo modelVersionInfo)
        {
            // Zip pairs entries by position and stops at the shorter sequence, so the first input
            // stochast maps to the first model stochast, and so on; surplus entries on either side
            // get no mapping. ToDictionary throws if the same StochastType instance appears twice.
            var mapping = reliabilityInputModel.Stochasts.Zip(reliabilityModel.Stochasts, (k, v) => new { k, v })
                .ToDictionary(x => x.k, x => x.v);

            modelVersionInfo = new VersionInfo();
            TransferVersionInfo(reliabilityOutput.VersionInfo, modelVersionInfo);

            // ConvergenceInfo is created here because TransferReliabilityResult writes into it
            // without creating it.
            var designPoint = new DesignPoint {ConvergenceInfo = new ConvergenceInfo()};
            TransferReliabilityResult(reliabilityOutput, designPoint, mapping);

            // Messages go onto the reliability model, not onto the returned design point.
            TransferLogMessages(reliabilityOutput.Messages, reliabilityModel);

            return designPoint;
        }

        /// <summary>
        /// Replaces the model's LogMessages with a new list holding one entry per XML message, in
        /// input order; an empty message array yields an empty list. The XML message type is turned
        /// into the domain enum by ConvertToDomainType.
        /// </summary>
        private static void TransferLogMessages(IEnumerable<MessagesTypeMessage> messages,
            ReliabilityModel designPoint)
        {
            designPoint.LogMessages = messages.Select(messagesTypeMessage => new LogMessage
            {
                Message = messagesTypeMessage.Message,
                MessageType = messagesTypeMessage.MessageType.ConvertToDomainType()
            }).ToList();
        }

        /// <summary>
        /// Copies the scalar results first. It then fills the sliding curve, the alphas and the
        /// slip planes from the XML design point, which must therefore be non-null along with its
        /// ConvergenceInfo.
        /// </summary>
        private static void TransferReliabilityResult(ReliabilityOutputType reliabilityOutput, 
            DesignPoint designPoint, Dictionary<StochastType, Stochast> stochastMapping)
        {
            designPoint.ConvergenceInfo.IsConverged = reliabilityOutput.ConvergenceInfo.IsConverged;
            designPoint.ConvergenceInfo.RelativeConvergence1 = reliabilityOutput.ConvergenceInfo.RelativeConvergence1;
            designPoint.ConvergenceInfo.RelativeConvergence2 = reliabilityOutput.ConvergenceInfo.RelativeConvergence2;
            designPoint.ConvergenceInfo.Count = reliabilityOutput.ConvergenceInfo.Count;
            designPoint.WaterLevel = reliabilityOutput.WaterLevel;
            designPoint.Beta = reliabilityOutput.Beta;
            designPoint.ProbabilityFailure = reliabilityOutput.ProbabilityFailure;

            // The XML curve is expected to be one of the three derived curve types handled in
            // TransferMinimumSafetyCurve.
            TransferMinimumSafetyCurve(reliabilityOutput.DesignPoint.MinimumSafetyCurve, designPoint);

            // Alphas are appended to designPoint.Alphas, so that list must already exist on the
            // design point.
            TransferAlphas(reliabilityOutput.DesignPoint.Alphas, designPoint.Alphas, stochastMapping);

            TransferReliabilitySlipPlanes(reliabilityOutput.DesignPoint, designPoint);
        }

        /// <summary>
        /// Each slip-plane kind is only transferred when its container and its array are both
        /// present and non-empty. Each transfer method assigns a fresh ReliabilitySlipPlanes list.
        /// If more than one kind is present, the later one replaces the earlier, so Spencer wins
        /// over Uplift-Van and Uplift-Van over Bishop. When none is present the property is left as
        /// the design point already had it.
        /// </summary>
        private static void TransferReliabilitySlipPlanes(DesignPointType reliabilityOutputDesignPoint,
            DesignPoint designPoint)
        {
            if (reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes != null &&
                                reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes.BishopReliabilitySlipPlane !=
                                null &&
                                reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes.BishopReliabilitySlipPlane
                                    .Length > 0)
            {
                TransferBishopReliabilitySlipPlanes(reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes,
                                    designPoint);
            }

            if (reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes != null &&
                                reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes
                                    .UpliftVanReliabilitySlipPlane != null &&
                                reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes.UpliftVanReliabilitySlipPlane
                                    .Length > 0)
            {
                TransferUpliftVanReliabilitySlipPlanes(reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes,
                                    designPoint);
            }

            if (reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes != null &&
                                reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes
                                    .SpencerReliabilitySlipPlane != null &&
                                reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes.SpencerReliabilitySlipPlane
                                    .Length > 0)
            {
                TransferSpencerReliabilitySlipPlanes(reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes,
                                    designPoint);
            }
        }

        /// <summary>
        /// Builds one circular slip plane per XML entry, keeping its centre (X, Z), radius and
        /// weight.
        /// </summary>
        private static void TransferBishopReliabilitySlipPlanes(
            DesignPointTypeBishopReliabilitySlipPlanes bishopReliabilitySlipPlanes, DesignPoint designPoint)
        {
            // A new list is assigned, which discards any slip planes set before.
            designPoint.ReliabilitySlipPlanes = new List<IReliabilitySlipPlane>();
            foreach (var bishopReliabilitySlipPlaneType in bishopReliabilitySlipPlanes.BishopReliabilitySlipPlane)
            {
                var reliabilitySlipPlane = new BishopReliabilitySlipPlane
                {
                    Center = new Point2D
                    {
                        X = bishopReliabilitySlipPlaneType.Center.X,
                        Z = bishopReliabilitySlipPlaneType.Center.Z
                    },
                    Weight = bishopReliabilitySlipPlaneType.Weight,
                    Radius = bishopReliabilitySlipPlaneType.Radius
                };
                designPoint.ReliabilitySlipPlanes.Add(reliabilitySlipPlane);
            }
        }

        /// <summary>
        /// Builds one Uplift-Van slip plane per XML entry from its left and right circle centres,
        /// tangent height and weight.
        /// </summary>
        private static void TransferUpliftVanReliabilitySlipPlanes(
            DesignPointTypeUpliftVanReliabilitySlipPlanes upliftVanReliabilitySlipPlanes, DesignPoint designPoint)
        {
            designPoint.ReliabilitySlipPlanes = new List<IReliabilitySlipPlane>();
            foreach (var upliftVanReliabilitySlipPlaneType in upliftVanReliabilitySlipPlanes
                .UpliftVanReliabilitySlipPlane)
            {
                var reliabilitySlipPlane = new UpliftVanReliabilitySlipPlane
                {
                    LeftCenter = new Point2D
                    {
                        X = upliftVanReliabilitySlipPlaneType.LeftCenter.X,
                        Z = upliftVanReliabilitySlipPlaneType.LeftCenter.Z
                    },
                    RightCenter = new Point2D
                    {
                        X = upliftVanReliabilitySlipPlaneType.RightCenter.X,
                        Z = upliftVanReliabilitySlipPlaneType.RightCenter.Z
                    },
                    Weight = upliftVanReliabilitySlipPlaneType.Weight,
                    TangentHeight = upliftVanReliabilitySlipPlaneType.TangentHeight
                };
                designPoint.ReliabilitySlipPlanes.Add(reliabilitySlipPlane);
            }
        }

        /// <summary>
        /// Builds one Spencer slip plane per XML entry. Each one gets its own list of points,
        /// copied in XML order, and its weight.
        /// </summary>
        private static void TransferSpencerReliabilitySlipPlanes(
            DesignPointTypeSpencerReliabilitySlipPlanes spencerReliabilitySlipPlanes, DesignPoint designPoint)
        {
            designPoint.ReliabilitySlipPlanes = new List<IReliabilitySlipPlane>();
            foreach (var spencerReliabilitySlipPlaneType in spencerReliabilitySlipPlanes.SpencerReliabilitySlipPlane)
            {
                var reliabilitySlipPlane = new SpencerReliabilitySlipPlane {
                    SlipPlane = new List<Point2D>(),
                    Weight = spencerReliabilitySlipPlaneType.Weight
                };

                // SlipPlane.Points is enumerated without a null check, so every Spencer entry must
                // carry a point list; an empty list gives a plane with no points.
                foreach (var point in spencerReliabilitySlipPlaneType.SlipPlane.Points)
                {
                    reliabilitySlipPlane.SlipPlane.Add(new Point2D {X = point.X, Z = point.Z});
                }
                designPoint.ReliabilitySlipPlanes.Add(reliabilitySlipPlane);
            }
        }

        /// <summary>
        /// Picks the domain curve class from the runtime type of the XML curve: single circle, dual
        /// circle, or Spencer plane. The new curve goes into designPoint.SlidingCurve before its
        /// fields are filled. Shared data such as the safety factor and slices is added afterwards
        /// by TransferCommonMinimumSafetyCurveItems.
        /// </summary>
        private static void TransferMinimumSafetyCurve(
            MinimumSafetyCurveBaseType minimumSafetyCurve, DesignPoint designPoint)
        {
            if (minimumSafetyCurve is SlidingCircleMinimumSafetyCurveType)
            {
                var slidingCircleMinimumSafetyCurveType = (SlidingCircleMinimumSafetyCurveType) minimumSafetyCurve;
                // The curve is stored on the design point first and then cast back, so the fields
                // below are set on the same instance the design point holds.
                designPoint.SlidingCurve = new Domain.SlidingCircle();
                var slidingCircle = (Domain.SlidingCircle)designPoint.SlidingCurve;
                slidingCircle.Center = new GeometryPoint(slidingCircleMinimumSafetyCurveType.Center.X, slidingCircleMinimumSafetyCurveType.Center.Z);
                slidingCircle.Radius = slidingCircleMinimumSafetyCurveType.Radius;

                // Driving and resisting moments are always copied. The moments below are optional
                // in the XML and only overwrite the domain default when their Specified flag is
                // true.
                slidingCircle.DrivingMoment = slidingCircleMinimumSafetyCurveType.DrivingMoment;
                slidingCircle.ResistingMoment = slidingCircleMinimumSafetyCurveType.ResistingMoment;
                if (slidingCircleMinimumSafetyCurveType.LoadMomentSpecified)
                {
                    slidingCircle.LoadMoment = slidingCircleMinimumSafetyCurveType.LoadMoment;
                }
                if (slidingCircleMinimumSafetyCurveType.EarthquakeMomentSpecified)
                {
                    slidingCircle.EarthquakeMoment = slidingCircleMinimumSafetyCurveType.EarthquakeMoment;
                }
                if (slidingCircleMinimumSafetyCurveType.HorizontalEarthquakeMomentSpecified)
                {
                    slidingCircle.HorizontalEarthquakeMoment = slidingCircleMinimumSafetyCurveType.HorizontalEarthquakeMoment;
                }
                if (slidingCircleMinimumSafetyCurveType.VerticalEarthquakeMomentSpecified)
                {
                    slidingCircle.VerticalEarthquakeMoment = slidingCircleMinimumSafetyCurveType.VerticalEarthquakeMoment;
                }
                if (slidingCircleMinimumSafetyCurveType.FreeWaterEarthquakeMomentSpecified)
                {
                    slidingCircle.FreeWaterEarthquakeMoment = slidingCircleMinimumSafetyCurveType.FreeWaterEarthquakeMoment;
                }
                if (slidingCircleMinimumSafetyCurveType.NonIteratedResistingMomentSpecified)
                {
                    // The XML non-iterated resisting moment goes into the domain property
                    // ResistingMomentUniterated.
                    slidingCircle.ResistingMomentUniterated = slidingCircleMinimumSafetyCurveType.NonIteratedResistingMoment;
                }

                if (slidingCircleMinimumSafetyCurveType.SoilMomentSpecified)
                {
                    slidingCircle.SoilMoment = slidingCircleMinimumSafetyCurveType.SoilMoment;
                }

                if (slidingCircleMinimumSafetyCurveType.WaterMomentSpecified)
                {
                    slidingCircle.WaterMoment = slidingCircleMinimumSafetyCurveType.WaterMoment;
                }
                
                if (slidingCircleMinimumSafetyCurveType.NailMomentSpecified)
                {
                    slidingCircle.NailMoment = slidingCircleMinimumSafetyCurveType.NailMoment;
                }

                // The nail list is only created when the XML has a NailsOutput array. An empty
                // array gives an empty list, and a missing one leaves Nails as the domain default.
                if (slidingCircleMinimumSafetyCurveType.NailsOutput != null)
                {
                    slidingCircle.Nails = new List<NailOutput>();
                    foreach (var nail in slidingCircleMinimumSafetyCurveType.NailsOutput)
                    {
                        var nailOutput = new NailOutput
                        {
                            Key = nail.Key,
                            NormalForce = nail.NormalForce,
                            ShearForce = nail.ShearForce,
                            ResistingMoment = nail.ResistingMoment
                        };
                        slidingCircle.Nails.Add(nailOutput);
                    }
                }

                // GeoTextileMoment in the XML is stored as GeotextileMoment in the domain.
                if (slidingCircleMinimumSafetyCurveType.GeoTextileMomentSpecified)
                {
                    slidingCircle.GeotextileMoment = slidingCircleMinimumSafetyCurveType.GeoTextileMoment;
                }
            }
            else if (minimumSafetyCurve is DualSlidingCircleMinimumSafetyCurveType)
            {
                var circleMinimumSafetyCurveType = (DualSlidingCircleMinimumSafetyCurveType) minimumSafetyCurve;
                // Dual-circle curves keep separate active and passive circles. The tangent line is
                // copied without a Specified check, so it is always taken from the XML.
                designPoint.SlidingCurve = new Domain.SlidingDualCircle();
                var slidingDualCircle = (Domain.SlidingDualCircle) designPoint.SlidingCurve;

                // Each circle centre becomes a GeometryPoint built from the XML X and Z values,
                // paired with its own radius.
                slidingDualCircle.ActiveCircle = new GeometryPoint(circleMinimumSafetyCurveType.ActiveCircleCenter.X, circleMinimumSafetyCurveType.ActiveCircleCenter.Z);
                slidingDualCircle.ActiveRadius = circleMinimumSafetyCurveType.ActiveCircleRadius;
                slidingDualCircle.PassiveCircle = new GeometryPoint(circleMinimumSafetyCurveType.PassiveCircleCenter.X, circleMinimumSafetyCurveType.PassiveCircleCenter.Z);
                slidingDualCircle.PassiveRadius = circleMinimumSafetyCurveType.PassiveCircleRadius;
                slidingDualCircle.TangentLine = circleMinimumSafetyCurveType.TangentLine;

                if (circleMinimumSafetyCurveType.NailMomentSpecified)
                {
                    slidingDualCircle.NailMoment = circleMinimumSafetyCurveType.NailMoment;
                }

                // Nails are handled the same way as for the single circle: a new list only when
                // the XML array is present.
                if (circleMinimumSafetyCurveType.NailsOutput != null)
                {
                    slidingDualCircle.Nails = new List<NailOutput>();
                    foreach (var nail in circleMinimumSafetyCurveType.NailsOutput)
                    {
                        var nailOutput = new NailOutput
                        {
                            Key = nail.Key,
                            NormalForce = nail.NormalForce,
                            ShearForce = nail.ShearForce,
                            ResistingMoment = nail.ResistingMoment
                        };
                        slidingDualCircle.Nails.Add(nailOutput);
                    }
                }

                if (circleMinimumSafetyCurveType.GeoTextileMomentSpecified)
                {
                    slidingDualCircle.GeotextileMoment = circleMinimumSafetyCurveType.GeoTextileMoment;
                }

                // The XML names put Passive/Active before Moment, while the domain names put them
                // after, for example ResistingPassiveMoment becomes ResistingMomentPassive.
                if (circleMinimumSafetyCurveType.ResistingPassiveMomentSpecified)
                {
                    slidingDualCircle.ResistingMomentPassive = circleMinimumSafetyCurveType.ResistingPassiveMoment;
                }

                if (circleMinimumSafetyCurveType.ResistingActiveMomentSpecified)
                {
                    slidingDualCircle.ResistingMomentActive = circleMinimumSafetyCurveType.ResistingActiveMoment;
                }

                if (circleMinimumSafetyCurveType.DrivingPassiveMomentSpecified)
                {
                    slidingDualCircle.DrivingMomentPassive = circleMinimumSafetyCurveType.DrivingPassiveMoment;
                }

                if (circleMinimumSafetyCurveType.DrivingActiveMomentSpecified)
                {
                    slidingDualCircle.DrivingMomentActive = circleMinimumSafetyCurveType.DrivingActiveMoment;
                }

                // Iterated forces go into PassiveForce, ActiveForce and HorizontalForce. The
                // non-iterated ones further down go into the same names with a trailing 0.
                if (circleMinimumSafetyCurveType.IteratedPassiveForceSpecified)
                {
                    slidingDualCircle.PassiveForce = circleMinimumSafetyCurveType.IteratedPassiveForce;
                }

                if (circleMinimumSafetyCurveType.IteratedActiveForceSpecified)
                {
                    slidingDualCircle.ActiveForce = circleMinimumSafetyCurveType.IteratedActiveForce;
                }

                if (circleMinimumSafetyCurveType.NailMomentSpecified)
                {
                    slidingDualCircle.NailMoment = circleMinimumSafetyCurveType.NailMoment;
                }

                if (circleMinimumSafetyCurveType.IteratedHorizontalForceSpecified)
                {
                    slidingDualCircle.HorizontalForce = circleMinimumSafetyCurveType.IteratedHorizontalForce;
                }

                if (circleMinimumSafetyCurveType.NonIteratedPassiveForceSpecified)
                {
                    slidingDualCircle.PassiveForce0 = circleMinimumSafetyCurveType.NonIteratedPassiveForce;
                }

                if (circleMinimumSafetyCurveType.NonIteratedActiveForceSpecified)
                {
                    slidingDualCircle.ActiveForce0 = circleMinimumSafetyCurveType.NonIteratedActiveForce;
                }

                if (circleMinimumSafetyCurveType.NonIteratedHorizontalForceSpecified)
                {
                    slidingDualCircle.HorizontalForce0 = circleMinimumSafetyCurveType.NonIteratedHorizontalForce;
                }
            }
            else if (minimumSafetyCurve is SlidingPlaneMinimumSafetyCurveType)
            {
                // For the plane curve, each XML point is appended to the SpencerSlipPlane list
                // that the new SlidingPlane already holds, keeping XML order.
                var spencerMinimumSafetyCurveType = (SlidingPlaneMinimumSafetyCurveType) minimumSafetyCurve;
                designPoint.SlidingCurve = new Domain.SlidingPlane();
                var slidingPlane = (Domain.SlidingPlane) designPoint.SlidingCurve;

                foreach (var point2DType in spencerMinimumSafetyCurveType.SpencerSlipPlane)
                {
                    slidingPlane.SpencerSlipPlane.Add(new Point2D(point2DType.X, point2DType.Z));
                }
            }

            // This call runs for every branch, and also when no branch matched. In that case it
            // works on whatever SlidingCurve the design point already held.
            TransferCommonMinimumSafetyCurveItems(minimumSafetyCurve, designPoint.SlidingCurve);
        }

        /// <summary>
        /// Sets the safety factor and appends one domain slice per XML slice to the curve's
        /// existing Slices list, in XML order. Corner points are split into separate X and Z
        /// fields.
        /// </summary>
        private static void TransferCommonMinimumSafetyCurveItems(
            MinimumSafetyCurveBaseType minimumSafetyCurve, SlidingCurve domainSlidingCurve)
        {
            domainSlidingCurve.SafetyFactor = minimumSafetyCurve.SafetyFactor;
            foreach (var sliceType in minimumSafetyCurve.Slices)
            {
                // Several XML names differ from the domain ones: FrictionAngle becomes Phi,
                // YieldStress becomes PGrens, and PorePressure, HorizontalPorePressure and
                // VerticalPorePressure become PoreOnSurface, HPoreOnSurface and VPoreOnSurface.
                // The fields near the end are optional and are set to 0 when their Specified flag
                // is false. For example, a slice without SuInput gets SuInput 0, not an unset
                // value.
                var slice = new Domain.Slice
                {
                    BottomLeftX = sliceType.BottomLeftPoint.X,
                    BottomLeftZ = sliceType.BottomLeftPoint.Z,
                    BottomRightX = sliceType.BottomRightPoint.X,
                    BottomRightZ = sliceType.BottomRightPoint.Z,
                    TopLeftX = sliceType.TopLeftPoint.X,
                    TopLeftZ = sliceType.TopLeftPoint.Z,
                    TopRightX = sliceType.TopRightPoint.X,
                    TopRightZ = sliceType.TopRightPoint.Z,
                    CohesionInput = sliceType.CohesionInput,
                    CohesionOutput = sliceType.CohesionOutput,
                    PhiInput = sliceType.FrictionAngleInput,
                    PhiOutput = sliceType.FrictionAngleOutput,
                    DilatancyInput = sliceType.DilatancyInput,
                    PGrens = sliceType.YieldStress,
                    OCR = sliceType.OCR,
                    POP = sliceType.POP,
                    DegreeofConsolidationPorePressure = sliceType.DegreeOfConsolidationPorePressure,
                    PorePressureDueToDegreeOfConsolidationLoad = sliceType.PorePressureDueToDegreeOfConsolidationLoad,
                    ExternalLoad = sliceType.ExternalLoad,
                    HydrostaticPorePressure = sliceType.HydrostaticPorePressure,
                    LeftForce = sliceType.LeftForce,
                    LeftForceAngle = sliceType.LeftForceAngle,
                    LeftForceY = sliceType.LeftForceY,
                    RightForce = sliceType.RightForce,
                    RightForceAngle = sliceType.RightForceAngle,
                    RightForceY = sliceType.RightForceY,
                    LoadStress = sliceType.LoadStress,
                    NormalStress = sliceType.NormalStress,
                    PoreOnSurface = sliceType.PorePressure,
                    HPoreOnSurface = sliceType.HorizontalPorePressure,
                    VPoreOnSurface = sliceType.VerticalPorePressure,
                    PiezometricPorePressure = sliceType.PiezometricPorePressure,
                    EffectiveStress = sliceType.EffectiveStress,
                    ExcessPorePressure = sliceType.ExcessPorePressure,
                    ShearStressInput = sliceType.ShearStressInput,
                    ShearStressOutput = sliceType.ShearStressOutput,
                    SoilStress = sliceType.SoilStress,
                    TotalPorePressure = sliceType.TotalPorePressure,
                    TotalStress = sliceType.TotalStress,
                    Weight = sliceType.Weight,
                    SuInput = sliceType.SuInputSpecified ? sliceType.SuInput : 0,
                    SuOutput = sliceType.SuOutputSpecified ? sliceType.SuOutput : 0,
                    HorizontalSoilQuakeStress = sliceType.HorizontalSoilQuakeStressSpecified ? sliceType.HorizontalSoilQuakeStress : 0,
                    VerticalSoilQuakeStress = sliceType.VerticalSoilQuakeStressSpecified ? sliceType.VerticalSoilQuakeStress : 0,
                    WaterQuakeStress = sliceType.WaterQuakeStressSpecified ? sliceType.WaterQuakeStress : 0,
                    StrengthIncreaseExponent = sliceType.StrengthIncreaseExponentSpecified ? sliceType.StrengthIncreaseExponent : 0,
                    UpliftFactor = sliceType.UpliftFactorSpecified ? sliceType.UpliftFactor : 0,
                    UpliftReductionFactor = sliceType.UpliftReductionFactorSpecified ? sliceType.UpliftReductionFactor : 0,
                    RatioCuPc = sliceType.RatioCuPcSpecified ? sliceType.RatioCuPc : 0,
                    ResultantAngle = sliceType.ResultantAngleSpecified ? sliceType.ResultantAngle : 0,
                    ResultantForce = sliceType.ResultantForceSpecified ? sliceType.ResultantForce : 0,
                    ResultantMoment = sliceType.ResultantMomentSpecified ? sliceType.ResultantMoment : 0,
                    ShearStrengthModel = sliceType.ShearStrengthModel.ConvertToDomainType()
                };
                // Adding to the existing list means a curve that already held slices keeps them,
                // with these appended after.
                domainSlidingCurve.Slices.Add(slice);
            }
        }

        /// <summary>
        /// For each XML alpha, finds the input stochast whose Key equals the alpha's Stochast name
        /// and stores the mapped model stochast with the alpha values. For example, with input
        /// stochasts keyed "c" and "phi" zipped onto model stochasts S1 and S2, an alpha naming
        /// "phi" gets S2.
        /// </summary>
        private static void TransferAlphas(AlphaType[] alphaTypes, List<DesignPointAlpha> alphas, Dictionary<StochastType, Stochast> stochastMapping)
        {
            // The key list is taken once outside the loop so each alpha can search it with Single.
            var stochastTypes = stochastMapping.Select(s => s.Key).ToList();
            foreach (var alphaType in alphaTypes)
            {
                var alpha = new DesignPointAlpha
                {
                    Stochast = stochastMapping[stochastTypes.Single(s => s.Key == alphaType.Stochast)],
                    AlphaCorrelated = alphaType.AlphaCorrelated,
                    AlphaUncorrelated = alphaType.AlphaUncorrelated,
                    PhysicalValue = alphaType.PhysicalValue
                };

                // Alphas are appended in XML order after any already in the list.
                alphas.Add(alpha);
            }
        }

        /// <summary>
        /// Records two sets of version details. AssemblyName and AssemblyVersion describe the
        /// assembly running this code. The "AsRead" properties hold the file version, assembly name
        /// and assembly version written into the XML output.
        /// </summary>
        private static void TransferVersionInfo(VersionInfoType outputVersionInfo, VersionInfo domainVersionInfo)
        {
            domainVersionInfo.AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // Version.ToString gives the dotted form of the components defined for the running
            // assembly.
            domainVersionInfo.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            domainVersionInfo.FileVersionAsRead = outputVersionInfo.FileVersion;
            domainVersionInfo.AssemblyNameAsRead = outputVersionInfo.AssemblyName;
            domainVersionInfo.AssemblyVersionAsRead = outputVersionInfo.AssemblyVersion;
        }
    }
}
