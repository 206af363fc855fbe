/*
 * Converts a finished reliability calculation into the serializable XML output object, including
 * version info, convergence data, design point, slip planes and messages. The public
 * CreateReliabilityOutput overloads are the entry points; the design point is filled only when the
 * calculation succeeded and a design point exists. That path runs through TransferDesignPoint,
 * which fills the minimum safety curve, the alphas and the reliability slip planes in turn. Domain
 * stochasts are linked to their input XML stochasts by position, so the alphas can refer back to
 * input keys. Optional numeric values go through *Specified flags, so a value near zero or NaN is
 * left out of the output.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Calculation;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Reliability.Data;
using Quarovan.MacroStability.Reliability.Io.XmlInput;
using Quarovan.MacroStability.Reliability.Io.XmlOutput;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VersionInfoType = Quarovan.MacroStability.Reliability.Io.XmlOutput.VersionInfoType;

namespace Quarovan.MacroStability.Reliability.XmlConversion
{
  public static class FillXmlOutputFromDomain
  {
    /// <summary>
    /// Same as the three-argument overload, with progress messages added after the model's own log
    /// messages. The Messages array is rebuilt by concatenation because arrays cannot grow in
    /// place.
    /// </summary>
    public static ReliabilityOutputType CreateReliabilityOutput(ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInput, CalculationResult calculationResult, IEnumerable<LogMessage> progressMessages)
    {
      ReliabilityOutputType reliabilityOutput = FillXmlOutputFromDomain.CreateReliabilityOutput(reliabilityModel, reliabilityInput, calculationResult);
      reliabilityOutput.Messages = reliabilityOutput.Messages.Concat<MessagesTypeMessage>(FillXmlOutputFromDomain.ConvertMessages(progressMessages)).ToArray<MessagesTypeMessage>();
      return reliabilityOutput;
    }

    /// <summary>
    /// Builds a fresh output object on every call. A failed calculation or a missing design point
    /// still yields an output with version info, an empty ConvergenceInfo and the log messages.
    /// DesignPoint stays unset in that case.
    /// </summary>
    public static ReliabilityOutputType CreateReliabilityOutput(ReliabilityModel reliabilityModel, ReliabilityInputType reliabilityInput, CalculationResult calculationResult)
    {
      // Pairs domain and input stochasts by list position, so both lists must be in the same
      // order. Zip stops at the shorter list, so extra stochasts on either side get no mapping.
      // ToDictionary throws if the same domain stochast appears twice.
      Dictionary<Stochast, StochastType> stochastMapping = reliabilityModel.Stochasts.Zip(reliabilityInput.Stochasts, (k, v) => new { k, v }).ToDictionary(x => x.k, x => x.v);
      // ConvergenceInfo is created up front, so readers never find it null, even when it is not
      // filled below.
      ReliabilityOutputType reliabilityOutput = new ReliabilityOutputType()
      {
        ConvergenceInfo = new ConvergenceInfoType()
      };
      FillXmlOutputFromDomain.TransferVersionInfo(reliabilityOutput);
      // Both conditions are needed. Without the null check, a succeeded run with no design point
      // would throw on the property reads below.
      if (calculationResult == CalculationResult.Succeeded && reliabilityModel.DesignPoint != null)
      {
        reliabilityOutput.ConvergenceInfo.IsConverged = reliabilityModel.DesignPoint.ConvergenceInfo.IsConverged;
        reliabilityOutput.ConvergenceInfo.RelativeConvergence1 = reliabilityModel.DesignPoint.ConvergenceInfo.RelativeConvergence1;
        reliabilityOutput.ConvergenceInfo.RelativeConvergence2 = reliabilityModel.DesignPoint.ConvergenceInfo.RelativeConvergence2;
        reliabilityOutput.ConvergenceInfo.Count = reliabilityModel.DesignPoint.ConvergenceInfo.Count;
        reliabilityOutput.WaterLevel = reliabilityModel.DesignPoint.WaterLevel;
        reliabilityOutput.Beta = reliabilityModel.DesignPoint.Beta;
        reliabilityOutput.ProbabilityFailure = reliabilityModel.DesignPoint.ProbabilityFailure;
        // The summary values above are copied first; TransferDesignPoint then builds the detailed
        // DesignPoint subtree.
        FillXmlOutputFromDomain.TransferDesignPoint(reliabilityModel.DesignPoint, reliabilityOutput, stochastMapping);
      }
      // A null log list becomes empty, so Messages is always an array and never null.
      List<LogMessage> logMessages = reliabilityModel.LogMessages ?? new List<LogMessage>();
      reliabilityOutput.Messages = FillXmlOutputFromDomain.ConvertMessages(logMessages);
      return reliabilityOutput;
    }

    /// <summary>
    /// Keeps the order of the input sequence, one output message per log message. ConversionHelper
    /// maps the domain message type to the XML enum.
    /// </summary>
    private static MessagesTypeMessage[] ConvertMessages(IEnumerable<LogMessage> messages)
    {
      return messages.Select<LogMessage, MessagesTypeMessage>(message => new MessagesTypeMessage()
      {
        Message = message.Message,
        MessageType = ConversionHelper.ConvertToOutputType(message.MessageType)
      }).ToArray<MessagesTypeMessage>();
    }

    /// <summary>
    /// Order matters here. DesignPoint must exist before TransferMinimumSafetyCurve, because that
    /// method writes into reliabilityOutput.DesignPoint. The Alphas array must be sized before
    /// TransferAlphas, which fills it by index and does not allocate it.
    /// </summary>
    private static void TransferDesignPoint(DesignPoint designPoint, ReliabilityOutputType reliabilityOutput, Dictionary<Stochast, StochastType> stochastMapping)
    {
      reliabilityOutput.DesignPoint = new DesignPointType();
      FillXmlOutputFromDomain.TransferMinimumSafetyCurve(designPoint.SlidingCurve, reliabilityOutput);
      // Sized to the alpha count, so TransferAlphas fills every slot exactly once.
      reliabilityOutput.DesignPoint.Alphas = new AlphaType[designPoint.Alphas.Count];
      FillXmlOutputFromDomain.TransferAlphas(designPoint.Alphas, reliabilityOutput.DesignPoint.Alphas, stochastMapping);
      FillXmlOutputFromDomain.TransferReliabilitySlipPlanes(designPoint.ReliabilitySlipPlanes, reliabilityOutput.DesignPoint);
    }

    /// <summary>
    /// Splits the mixed slip-plane list by concrete type into the three typed output collections.
    /// Items of any other type are dropped.
    /// </summary>
    private static void TransferReliabilitySlipPlanes(List<IReliabilitySlipPlane> designPointReliabilitySlipPlanes, DesignPointType reliabilityOutputDesignPoint)
    {
      // All three collections are cleared first, so any kind with no planes stays null rather than
      // becoming an empty wrapper.
      reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes = null;
      reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes = null;
      reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes = null;
      if (designPointReliabilitySlipPlanes == null)
        return;
      // OfType keeps the relative order of the matching planes within the source list.
      List<BishopReliabilitySlipPlane> list = designPointReliabilitySlipPlanes.OfType<BishopReliabilitySlipPlane>().ToList<BishopReliabilitySlipPlane>();
      if (list.Count > 0)
        FillXmlOutputFromDomain.TransferBishopReliabilitySlipPlanes(list, reliabilityOutputDesignPoint);
      List<UpliftVanReliabilitySlipPlane> vanReliabilitySlipPlanes = designPointReliabilitySlipPlanes.OfType<UpliftVanReliabilitySlipPlane>().ToList<UpliftVanReliabilitySlipPlane>();
      if (vanReliabilitySlipPlanes.Count > 0)
        FillXmlOutputFromDomain.TransferUpliftVanReliabilitySlipPlanes(vanReliabilitySlipPlanes, reliabilityOutputDesignPoint);
      List<SpencerReliabilitySlipPlane> spencerReliabilitySlipPlanes = designPointReliabilitySlipPlanes.OfType<SpencerReliabilitySlipPlane>().ToList<SpencerReliabilitySlipPlane>();
      // Same effect as the two checks above, written as an early return; an empty Spencer list
      // leaves SpencerReliabilitySlipPlanes null.
      if (spencerReliabilitySlipPlanes.Count <= 0)
        return;
      FillXmlOutputFromDomain.TransferSpencerReliabilitySlipPlanes(spencerReliabilitySlipPlanes, reliabilityOutputDesignPoint);
    }

    /// <summary>
    /// Copies each Bishop plane's center, radius and weight into an output array of the same
    /// length. The domain Z coordinate maps to output Z.
    /// </summary>
    private static void TransferBishopReliabilitySlipPlanes(List<BishopReliabilitySlipPlane> bishopReliabilitySlipPlanes, DesignPointType reliabilityOutputDesignPoint)
    {
      // A null or empty list leaves the collection as the caller set it, which is null.
      if (bishopReliabilitySlipPlanes == null || bishopReliabilitySlipPlanes.Count <= 0)
        return;
      reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes = new DesignPointTypeBishopReliabilitySlipPlanes()
      {
        BishopReliabilitySlipPlane = new BishopReliabilitySlipPlaneType[bishopReliabilitySlipPlanes.Count]
      };
      // The index keeps each output item at the same position as its source plane.
      int index = 0;
      foreach (BishopReliabilitySlipPlane bishopReliabilitySlipPlane in bishopReliabilitySlipPlanes)
      {
        reliabilityOutputDesignPoint.BishopReliabilitySlipPlanes.BishopReliabilitySlipPlane[index] = new BishopReliabilitySlipPlaneType()
        {
          Center = new Point2DType()
          {
            X = bishopReliabilitySlipPlane.Center.X,
            Z = bishopReliabilitySlipPlane.Center.Z
          },
          Radius = bishopReliabilitySlipPlane.Radius,
          Weight = bishopReliabilitySlipPlane.Weight
        };
        ++index;
      }
    }

    /// <summary>
    /// Copies each Uplift-Van plane's left and right centers, tangent height and weight, keeping
    /// source order. The caller only calls this with a non-empty list.
    /// </summary>
    private static void TransferUpliftVanReliabilitySlipPlanes(List<UpliftVanReliabilitySlipPlane> upliftVanReliabilitySlipPlanes, DesignPointType reliabilityOutputDesignPoint)
    {
      reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes = new DesignPointTypeUpliftVanReliabilitySlipPlanes()
      {
        UpliftVanReliabilitySlipPlane = new UpliftVanReliabilitySlipPlaneType[upliftVanReliabilitySlipPlanes.Count]
      };
      int index = 0;
      foreach (UpliftVanReliabilitySlipPlane reliabilitySlipPlane in upliftVanReliabilitySlipPlanes)
      {
        reliabilityOutputDesignPoint.UpliftVanReliabilitySlipPlanes.UpliftVanReliabilitySlipPlane[index] = new UpliftVanReliabilitySlipPlaneType()
        {
          LeftCenter = new Point2DType()
          {
            X = reliabilitySlipPlane.LeftCenter.X,
            Z = reliabilitySlipPlane.LeftCenter.Z
          },
          RightCenter = new Point2DType()
          {
            X = reliabilitySlipPlane.RightCenter.X,
            Z = reliabilitySlipPlane.RightCenter.Z
          },
          TangentHeight = reliabilitySlipPlane.TangentHeight,
          Weight = reliabilitySlipPlane.Weight
        };
        ++index;
      }
    }

    /// <summary>
    /// Copies each Spencer plane with its weight and its polyline of points, using two nested
    /// position counters. index1 walks the planes and index2 walks the points of the current plane.
    /// </summary>
    private static void TransferSpencerReliabilitySlipPlanes(List<SpencerReliabilitySlipPlane> spencerReliabilitySlipPlanes, DesignPointType reliabilityOutputDesignPoint)
    {
      reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes = new DesignPointTypeSpencerReliabilitySlipPlanes()
      {
        SpencerReliabilitySlipPlane = new SpencerReliabilitySlipPlaneType[spencerReliabilitySlipPlanes.Count]
      };
      int index1 = 0;
      foreach (SpencerReliabilitySlipPlane reliabilitySlipPlane1 in spencerReliabilitySlipPlanes)
      {
        reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes.SpencerReliabilitySlipPlane[index1] = new SpencerReliabilitySlipPlaneType()
        {
          SlipPlane = new SpencerReliabilitySlipPlaneTypeSlipPlane(),
          Weight = reliabilitySlipPlane1.Weight
        };
        // Sized to the domain point count, so the inner loop fills every point slot. A plane with
        // no points gets an empty array.
        reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes.SpencerReliabilitySlipPlane[index1].SlipPlane.Points = new Point2DType[reliabilitySlipPlane1.SlipPlane.Count];
        // Restarted for each plane, because points are indexed per plane.
        int index2 = 0;
        foreach (Point2D point2D in reliabilitySlipPlane1.SlipPlane)
        {
          reliabilityOutputDesignPoint.SpencerReliabilitySlipPlanes.SpencerReliabilitySlipPlane[index1].SlipPlane.Points[index2] = new Point2DType()
          {
            X = point2D.X,
            Z = point2D.Z
          };
          ++index2;
        }
        ++index1;
      }
    }

    /// <summary>
    /// Writes the design point's minimum safety curve, using the output type that matches the
    /// domain curve's runtime type. Circle, dual circle and plane are checked in that order, and
    /// the first match wins. Type-specific fields are set in each branch; safety factor and slices
    /// are added afterwards for every kind.
    /// </summary>
    private static void TransferMinimumSafetyCurve(SlidingCurve domainSlidingCurve, ReliabilityOutputType reliabilityOutput)
    {
      // With no sliding curve, MinimumSafetyCurve and its slices are left unset.
      if (domainSlidingCurve == null)
        return;
      // For each optional moment, the *Specified flag is false when the value is almost zero, so
      // XmlSerializer leaves that element out. For example, a LoadMoment of 0 produces no
      // LoadMoment element, while 12.5 is written with its flag set to true.
      if (domainSlidingCurve is SlidingCircle)
      {
        SlidingCircle domainSlidingCircle = (SlidingCircle) domainSlidingCurve;
        reliabilityOutput.DesignPoint.MinimumSafetyCurve = new SlidingCircleMinimumSafetyCurveType()
        {
          Center = new Point2DType()
          {
            X = domainSlidingCircle.CircleCenterX,
            Z = domainSlidingCircle.CircleCenterY
          },
          Radius = domainSlidingCircle.Radius,
          DrivingMoment = domainSlidingCircle.DrivingMoment,
          ResistingMoment = domainSlidingCircle.ResistingMoment,
          LoadMomentSpecified = !domainSlidingCircle.LoadMoment.AlmostZero(),
          LoadMoment = domainSlidingCircle.LoadMoment,
          EarthquakeMomentSpecified = !domainSlidingCircle.EarthquakeMoment.AlmostZero(),
          EarthquakeMoment = domainSlidingCircle.EarthquakeMoment,
          HorizontalEarthquakeMomentSpecified = !domainSlidingCircle.HorizontalEarthquakeMoment.AlmostZero(),
          HorizontalEarthquakeMoment = domainSlidingCircle.HorizontalEarthquakeMoment,
          VerticalEarthquakeMomentSpecified = !domainSlidingCircle.VerticalEarthquakeMoment.AlmostZero(),
          VerticalEarthquakeMoment = domainSlidingCircle.VerticalEarthquakeMoment,
          FreeWaterEarthquakeMomentSpecified = !domainSlidingCircle.FreeWaterEarthquakeMoment.AlmostZero(),
          FreeWaterEarthquakeMoment = domainSlidingCircle.FreeWaterEarthquakeMoment,
          NonIteratedResistingMomentSpecified = !domainSlidingCircle.ResistingMomentUniterated.AlmostZero(),
          NonIteratedResistingMoment = domainSlidingCircle.ResistingMomentUniterated,
          SoilMomentSpecified = !domainSlidingCircle.SoilMoment.AlmostZero(),
          SoilMoment = domainSlidingCircle.SoilMoment,
          WaterMomentSpecified = !domainSlidingCircle.WaterMoment.AlmostZero(),
          WaterMoment = domainSlidingCircle.WaterMoment,
          NailMomentSpecified = !domainSlidingCircle.NailMoment.AlmostZero(),
          NailMoment = domainSlidingCircle.NailMoment,
          GeoTextileMomentSpecified = !domainSlidingCircle.GeotextileMoment.AlmostZero(),
          GeoTextileMoment = domainSlidingCircle.GeotextileMoment
        };
        // Must come after MinimumSafetyCurve is assigned, because TransferNails casts that
        // property to the circle output type.
        FillXmlOutputFromDomain.TransferNails(reliabilityOutput, domainSlidingCircle);
      }
      else if (domainSlidingCurve is SlidingDualCircle)
      {
        SlidingDualCircle domainSlidingDualCircle = (SlidingDualCircle) domainSlidingCurve;
        // Same *Specified rule as the single circle. Iterated forces come from PassiveForce,
        // ActiveForce and HorizontalForce, and non-iterated forces from their ...0 counterparts.
        reliabilityOutput.DesignPoint.MinimumSafetyCurve = new DualSlidingCircleMinimumSafetyCurveType()
        {
          ActiveCircleCenter = new Point2DType()
          {
            X = domainSlidingDualCircle.ActiveCircle.X,
            Z = domainSlidingDualCircle.ActiveCircle.Z
          },
          PassiveCircleCenter = new Point2DType()
          {
            X = domainSlidingDualCircle.PassiveCircle.X,
            Z = domainSlidingDualCircle.PassiveCircle.Z
          },
          ActiveCircleRadius = domainSlidingDualCircle.ActiveRadius,
          PassiveCircleRadius = domainSlidingDualCircle.PassiveRadius,
          TangentLine = domainSlidingDualCircle.TangentLine,
          NailMomentSpecified = !domainSlidingDualCircle.NailMoment.AlmostZero(),
          NailMoment = domainSlidingDualCircle.NailMoment,
          GeoTextileMomentSpecified = !domainSlidingDualCircle.GeotextileMoment.AlmostZero(),
          GeoTextileMoment = domainSlidingDualCircle.GeotextileMoment,
          ResistingPassiveMomentSpecified = !domainSlidingDualCircle.ResistingMomentPassive.AlmostZero(),
          ResistingPassiveMoment = domainSlidingDualCircle.ResistingMomentPassive,
          ResistingActiveMomentSpecified = !domainSlidingDualCircle.ResistingMomentActive.AlmostZero(),
          ResistingActiveMoment = domainSlidingDualCircle.ResistingMomentActive,
          DrivingPassiveMomentSpecified = !domainSlidingDualCircle.DrivingMomentPassive.AlmostZero(),
          DrivingPassiveMoment = domainSlidingDualCircle.DrivingMomentPassive,
          DrivingActiveMomentSpecified = !domainSlidingDualCircle.DrivingMomentActive.AlmostZero(),
          DrivingActiveMoment = domainSlidingDualCircle.DrivingMomentActive,
          IteratedPassiveForceSpecified = !domainSlidingDualCircle.PassiveForce.AlmostZero(),
          IteratedPassiveForce = domainSlidingDualCircle.PassiveForce,
          IteratedActiveForceSpecified = !domainSlidingDualCircle.ActiveForce.AlmostZero(),
          IteratedActiveForce = domainSlidingDualCircle.ActiveForce,
          IteratedHorizontalForceSpecified = !domainSlidingDualCircle.HorizontalForce.AlmostZero(),
          IteratedHorizontalForce = domainSlidingDualCircle.HorizontalForce,
          NonIteratedPassiveForceSpecified = !domainSlidingDualCircle.PassiveForce0.AlmostZero(),
          NonIteratedPassiveForce = domainSlidingDualCircle.PassiveForce0,
          NonIteratedActiveForceSpecified = !domainSlidingDualCircle.ActiveForce0.AlmostZero(),
          NonIteratedActiveForce = domainSlidingDualCircle.ActiveForce0,
          NonIteratedHorizontalForceSpecified = !domainSlidingDualCircle.HorizontalForce0.AlmostZero(),
          NonIteratedHorizontalForce = domainSlidingDualCircle.HorizontalForce0
        };
        // Overload resolution picks the dual-circle TransferNails from the static type here. It
        // relies on the dual-circle output type assigned just above.
        FillXmlOutputFromDomain.TransferNails(reliabilityOutput, domainSlidingDualCircle);
      }
      else if (domainSlidingCurve is SlidingPlane)
      {
        SlidingPlane domainSlidingPlane = (SlidingPlane) domainSlidingCurve;
        // A sliding plane carries only its Spencer point polyline, copied in order into an array
        // of the same length.
        reliabilityOutput.DesignPoint.MinimumSafetyCurve = new SlidingPlaneMinimumSafetyCurveType()
        {
          SpencerSlipPlane = new Point2DType[domainSlidingPlane.SpencerSlipPlane.Count]
        };
        int index = 0;
        foreach (Point2D point in domainSlidingPlane.SpencerSlipPlane)
        {
          ((SlidingPlaneMinimumSafetyCurveType) reliabilityOutput.DesignPoint.MinimumSafetyCurve).SpencerSlipPlane[index] = new Point2DType()
          {
            X = point.X,
            Z = point.Z
          };
          ++index;
        }
      }
      // Runs after any branch and fills the shared safety factor and slices on whichever output
      // object was assigned above.
      FillXmlOutputFromDomain.TransferCommonMinimumSafetyCurveItems(domainSlidingCurve, reliabilityOutput.DesignPoint.MinimumSafetyCurve);
    }

    /// <summary>
    /// Copies nail results into the single-circle output, in nail order. The cast assumes the
    /// caller has already stored a SlidingCircleMinimumSafetyCurveType. A null Nails list leaves
    /// NailsOutput unset; an empty list gives an empty array.
    /// </summary>
    private static void TransferNails(ReliabilityOutputType reliabilityOutput, SlidingCircle domainSlidingCircle)
    {
      if (domainSlidingCircle.Nails == null)
        return;
      SlidingCircleMinimumSafetyCurveType safetyCurve = (SlidingCircleMinimumSafetyCurveType) reliabilityOutput.DesignPoint.MinimumSafetyCurve;
      safetyCurve.NailsOutput = new SlidingCircleMinimumSafetyCurveTypeNail[domainSlidingCircle.Nails.Count];
      int index = 0;
      foreach (NailOutput nail in domainSlidingCircle.Nails)
      {
        safetyCurve.NailsOutput[index] = new SlidingCircleMinimumSafetyCurveTypeNail()
        {
          Key = nail.Key,
          NormalForce = nail.NormalForce,
          ShearForce = nail.ShearForce,
          ResistingMoment = nail.ResistingMoment
        };
        ++index;
      }
    }

    /// <summary>
    /// Dual-circle counterpart of the method above, with the same null handling and the same cast
    /// precondition for DualSlidingCircleMinimumSafetyCurveType.
    /// </summary>
    private static void TransferNails(ReliabilityOutputType reliabilityOutput, SlidingDualCircle domainSlidingDualCircle)
    {
      if (domainSlidingDualCircle.Nails == null)
        return;
      DualSlidingCircleMinimumSafetyCurveType safetyCurve = (DualSlidingCircleMinimumSafetyCurveType) reliabilityOutput.DesignPoint.MinimumSafetyCurve;
      safetyCurve.NailsOutput = new DualSlidingCircleMinimumSafetyCurveTypeNail[domainSlidingDualCircle.Nails.Count];
      int index = 0;
      foreach (NailOutput nail in domainSlidingDualCircle.Nails)
      {
        safetyCurve.NailsOutput[index] = new DualSlidingCircleMinimumSafetyCurveTypeNail()
        {
          Key = nail.Key,
          NormalForce = nail.NormalForce,
          ShearForce = nail.ShearForce,
          ResistingMoment = nail.ResistingMoment
        };
        ++index;
      }
    }

    /// <summary>
    /// Sets the safety factor and copies every slice, field by field and in order, into an output
    /// slice array of the same length. The geometry is stored as four corner points. Most stresses
    /// and forces are always written. The undrained strengths, quake stresses, uplift factors,
    /// strength exponent, Cu/Pc ratio and resultants are marked specified only when they are not
    /// almost zero.
    /// </summary>
    private static void TransferCommonMinimumSafetyCurveItems(SlidingCurve domainSlidingCurve, MinimumSafetyCurveBaseType minimumSafetyCurve)
    {
      minimumSafetyCurve.SafetyFactor = domainSlidingCurve.SafetyFactor;
      minimumSafetyCurve.Slices = new SliceType[domainSlidingCurve.Slices.Count];
      int index = 0;
      foreach (Slice slice in domainSlidingCurve.Slices)
      {
        minimumSafetyCurve.Slices[index] = new SliceType()
        {
          Name = slice.Name,
          BottomLeftPoint = new Point2DType()
          {
            X = slice.BottomLeftX,
            Z = slice.BottomLeftZ
          },
          BottomRightPoint = new Point2DType()
          {
            X = slice.BottomRightX,
            Z = slice.BottomRightZ
          },
          TopLeftPoint = new Point2DType()
          {
            X = slice.TopLeftX,
            Z = slice.TopLeftZ
          },
          TopRightPoint = new Point2DType()
          {
            X = slice.TopRightX,
            Z = slice.TopRightZ
          },
          Width = slice.Width,
          ArcLength = slice.ArcLength,
          TopAngle = slice.TopAngle,
          BottomAngle = slice.BottomAngle,
          CohesionInput = slice.CohesionInput,
          CohesionOutput = slice.CohesionOutput,
          FrictionAngleInput = slice.PhiInput,
          FrictionAngleOutput = slice.PhiOutput,
          SuInputSpecified = !slice.SuInput.AlmostZero(),
          SuInput = slice.SuInput,
          SuOutputSpecified = !slice.SuOutput.AlmostZero(),
          SuOutput = slice.SuOutput,
          YieldStress = slice.PGrens,
          OCR = slice.OCR,
          POP = slice.POP,
          DegreeOfConsolidationPorePressure = slice.DegreeofConsolidationPorePressure,
          PorePressureDueToDegreeOfConsolidationLoad = slice.PorePressureDueToDegreeOfConsolidationLoad,
          DilatancyInput = slice.DilatancyInput,
          ExternalLoad = slice.ExternalLoad,
          HydrostaticPorePressure = slice.HydrostaticPorePressure,
          LeftForce = slice.LeftForce,
          LeftForceAngle = slice.LeftForceAngle,
          LeftForceY = slice.LeftForceY,
          RightForce = slice.RightForce,
          RightForceAngle = slice.RightForceAngle,
          RightForceY = slice.RightForceY,
          LoadStress = slice.LoadStress,
          NormalStress = slice.NormalStress,
          PorePressure = slice.PoreOnSurface,
          HorizontalPorePressure = slice.HPoreOnSurface,
          VerticalPorePressure = slice.VPoreOnSurface,
          PiezometricPorePressure = slice.PiezometricPorePressure,
          EffectiveStress = slice.EffectiveStress,
          ExcessPorePressure = slice.ExcessPorePressure,
          ShearStressInput = slice.ShearStressInput,
          ShearStressOutput = slice.ShearStressOutput,
          SoilStress = slice.SoilStress,
          TotalPorePressure = slice.TotalPorePressure,
          TotalStress = slice.TotalStress,
          Weight = slice.Weight,
          HorizontalSoilQuakeStressSpecified = !slice.HorizontalSoilQuakeStress.AlmostZero(),
          HorizontalSoilQuakeStress = slice.HorizontalSoilQuakeStress,
          VerticalSoilQuakeStressSpecified = !slice.VerticalSoilQuakeStress.AlmostZero(),
          VerticalSoilQuakeStress = slice.VerticalSoilQuakeStress,
          WaterQuakeStressSpecified = !slice.WaterQuakeStress.AlmostZero(),
          WaterQuakeStress = slice.WaterQuakeStress,
          StrengthIncreaseExponentSpecified = !slice.StrengthIncreaseExponent.AlmostZero(),
          StrengthIncreaseExponent = slice.StrengthIncreaseExponent,
          UpliftFactorSpecified = !slice.UpliftFactor.AlmostZero(),
          UpliftFactor = slice.UpliftFactor,
          UpliftReductionFactorSpecified = !slice.UpliftReductionFactor.AlmostZero(),
          UpliftReductionFactor = slice.UpliftReductionFactor,
          ShearStrengthModel = ConversionHelper.ConvertToInputType(slice.ShearStrengthModel),
          RatioCuPcSpecified = !slice.RatioCuPc.AlmostZero(),
          RatioCuPc = slice.RatioCuPc,
          ResultantAngleSpecified = !slice.ResultantAngle.AlmostZero(),
          ResultantAngle = slice.ResultantAngle,
          ResultantForceSpecified = !slice.ResultantForce.AlmostZero(),
          ResultantForce = slice.ResultantForce,
          ResultantMomentSpecified = !slice.ResultantMoment.AlmostZero(),
          ResultantMoment = slice.ResultantMoment
        };
        ++index;
      }
    }

    /// <summary>
    /// Copies each design-point alpha into the pre-sized alphaTypes list by position, so that list
    /// needs at least as many slots as there are alphas. NaN marks a missing value: for example, an
    /// AlphaCorrelated of NaN leaves AlphaCorrelatedSpecified false, while 0.3 sets it true and
    /// copies 0.3.
    /// </summary>
    private static void TransferAlphas(IEnumerable<DesignPointAlpha> alphas, IList<AlphaType> alphaTypes, IDictionary<Stochast, StochastType> stochastMapping)
    {
      int index = 0;
      // Snapshot of the mapped domain stochasts, used to find the dictionary key that matches each
      // alpha's stochast.
      List<Stochast> list1 = stochastMapping.Select<KeyValuePair<Stochast, StochastType>, Stochast>(s => s.Key).ToList<Stochast>();
      foreach (DesignPointAlpha alpha1 in alphas)
      {
        // Local copy used by the Single lambda below, so the lambda reads a variable set once per
        // pass.
        DesignPointAlpha alpha = alpha1;
        alphaTypes[index] = new AlphaType()
        {
          StochastSpecified = false
        };
        // A null stochast leaves StochastSpecified false and Stochast unset.
        if (alpha.Stochast != null)
        {
          alphaTypes[index].StochastSpecified = true;
          // Single throws if the alpha's stochast is not in the mapping, for example when the two
          // stochast lists had different lengths. The stored value is the Key of the matching
          // input StochastType, not the domain object.
          alphaTypes[index].Stochast = stochastMapping[list1.Single<Stochast>(s => s == alpha.Stochast)].Key;
        }
        // Each flag is first reset to false, and then set to true only when the value is a real
        // number.
        alphaTypes[index].AlphaCorrelatedSpecified = false;
        if (!double.IsNaN(alpha.AlphaCorrelated))
        {
          alphaTypes[index].AlphaCorrelatedSpecified = true;
          alphaTypes[index].AlphaCorrelated = alpha.AlphaCorrelated;
        }
        alphaTypes[index].AlphaUncorrelatedSpecified = false;
        if (!double.IsNaN(alpha.AlphaUncorrelated))
        {
          alphaTypes[index].AlphaUncorrelatedSpecified = true;
          alphaTypes[index].AlphaUncorrelated = alpha.AlphaUncorrelated;
        }
        alphaTypes[index].PhysicalValueSpecified = false;
        if (!double.IsNaN(alpha.PhysicalValue))
        {
          alphaTypes[index].PhysicalValueSpecified = true;
          alphaTypes[index].PhysicalValue = alpha.PhysicalValue;
        }
        ++index;
      }
    }

    /// <summary>
    /// Stamps the output with a fixed FileVersion of 100 and with the name and version of the
    /// assembly that holds this code, not the calling application.
    /// </summary>
    private static void TransferVersionInfo(ReliabilityOutputType reliabilityOutput)
    {
      reliabilityOutput.VersionInfo = new VersionInfoType()
      {
        FileVersion = 100,
        AssemblyName = Assembly.GetExecutingAssembly().GetName().Name,
        AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString()
      };
    }
  }
}
