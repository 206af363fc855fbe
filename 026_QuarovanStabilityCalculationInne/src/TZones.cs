/*
 * Builds a rest profile and a safe profile for a dike cross-section, then uses them to assign zone
 * numbers to Bishop slip circles and Spencer slip planes. The rest profile starts at the dike
 * table (FXStart, FDikeTableHeight) and moves along the table width. It then steps down through
 * the soil layers at slope 2 or slope 4, chosen by each material's RestSlope, and follows the
 * surface wherever it reaches air. In DOV mode it first traces the surface at level YStartDOV and
 * falls back to the standard walk if that attempt fails. InterfaceData must be set first:
 * CreateRestProfile copies its zone data into the private fields, and GetZoneNr and
 * GetSpencerZoneNr build the rest profile lazily when the list is empty. FRestProfile and
 * FSafeProfile are appended point by point, and each new point is dropped when it lies within
 * 0.001 of the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Berekening restprofiels in het .NET framework
    /// </summary>
    public class TZones
    {
        /// <summary>
        /// Height of the first rest-profile point, copied from zone data on every CreateRestProfile
        /// call.
        /// </summary>
        private double FDikeTableHeight;
        /// <summary>
        /// The 3.0 only holds until InitializeLocalZoneData overwrites it with the zone-data width.
        /// </summary>
        private double FDikeTableWidth = 3.0;
        private TInterfaceData FInterfaceData;
        private TLayerRecord[] FLayers;
        /// <summary>
        /// Rest-profile polyline in build order, starting at the dike table; GetZoneNr and
        /// GetSpencerZoneNr rebuild it only when it is empty.
        /// </summary>
        private System.Collections.Generic.List<TRestProfileRec> FRestProfile = new System.Collections.Generic.List<TRestProfileRec>();
        /// <summary>
        /// Safe-profile polyline starting at XSafeprofileStart; DOV zone checks and Spencer checks
        /// compare rest-profile crossings against its height.
        /// </summary>
        private System.Collections.Generic.List<TRestProfileRec> FSafeProfile = new System.Collections.Generic.List<TRestProfileRec>();
        private double FSafetyZone1a;
        /// <summary>
        /// GetZoneNr computes a rest-profile angle only when the factor is at or below either of
        /// the 1a and 1b values.
        /// </summary>
        private double FSafetyZone1b;
        private double FSafetyZone2a;
        private double FSafetyZone2b;
        private double FSafetyZone3a;
        private double FSafetyZone3b;
        /// <summary>
        /// RightSide makes every walk run toward decreasing x (sign -1); any other value walks
        /// toward increasing x.
        /// </summary>
        private TStabilitySideSet FStabilitySide;
        private bool FStandardOvertopping;
        /// <summary>
        /// Surface polyline, read from its lower to its upper array bound; CreateDOVRestprofile
        /// also indexes element 1 directly.
        /// </summary>
        private TPoints[] FSurface;
        /// <summary>
        /// Road crest points and their bottom points at the lowest layer depth form the two lines
        /// that CirkelIntersectsZone3 tests.
        /// </summary>
        private double FXBotLeft;
        private double FXBotRight;
        /// <summary>
        /// GetZoneNr raises the zone by one for surface points beyond this x whose circle bottom
        /// stays above the matching y.
        /// </summary>
        private double FXMHWInfluence;
        private double FXRoadLeft;
        private double FXRoadRight;
        private double FXStart;
        private double FYBotLeft;
        private double FYBotRight;
        private double FYMHWInfluence;
        private double FYRoadLeft;
        private double FYRoadRight;
        /// <summary>
        /// x where the safe profile starts; its first z is the surface height there.
        /// </summary>
        private double XSafeprofileStart;
        /// <summary>
        /// DOV start point: the surface is traced at level YStartDOV up to x XStartDOV before the
        /// layer walk begins.
        /// </summary>
        private double XStartDOV;
        private double YStartDOV;
        private bool isDOVCalculation;

        public TZones()
        {
        }

        /// <summary>
        /// Must be assigned before any profile is built: zone data, layers and the surface line are
        /// copied from it, and FindIntersectionPoint reads its StabSoilData by material number.
        /// </summary>
        public TInterfaceData InterfaceData
        {
            get { return FInterfaceData; }
            set { FInterfaceData = value; }
        }

        /// <summary>
        /// The setter replaces the list itself; an assigned non-empty list is used as-is by the
        /// zone methods.
        /// </summary>
        public System.Collections.Generic.List<TRestProfileRec> RestProfile
        {
            get { return FRestProfile; }
            set { FRestProfile = value; }
        }

        public System.Collections.Generic.List<TRestProfileRec> SafeProfile
        {
            get { return FSafeProfile; }
            set { FSafeProfile = value; }
        }

        /// <summary>
        /// Returns true when the downward walk reaches the outer layer x or the lowest layer z
        /// within 100 passes. In DOV mode it returns true when CreateDOVRestprofile succeeds, and
        /// that is also the only case in which this method builds the safe profile.
        /// </summary>
        public bool CreateRestProfile()
        {
            // Reloads every zone field first, so changes to InterfaceData between calls take
            // effect.
            InitializeLocalZoneData();

            // When the DOV profile fails, its points are discarded and the standard profile is
            // built instead.
            if (isDOVCalculation)
            {
                if (CreateDOVRestprofile())
                {
                    CreateSafeProfile();
                    return true;
                }
                FRestProfile.Clear();
            }

            bool Result;
            int number;
            double xcurrent, ycurrent, xright, zbot;
            int sign;
            int CNumberSteps;
            bool LastFound = false;
            bool IsInAir = false;
            double CSlope1, CSlope2;
            int i;
            // Slope 2 is tried first on each pass and slope 4 second; a step is taken only when
            // the crossed material's RestSlope equals the tried slope within 0.01. Walks stop
            // after 100 passes.
            CSlope1 = 2.0;
            CSlope2 = 4.0;
            CNumberSteps = 100;
            Result = false;

            //* Determine lowest inlayer
            zbot = DetermineLowestCoordinateFromLayers();


            number = 0;

            //* Determine whether (standing) soil layers are to the right of the dike or to the left
            if (FStabilitySide == TStabilitySideSet.RightSide) { sign = -1; } else { sign = 1; }
            if (sign > 0)
            {
                xright = DetermineMostRightCoordinateFromLayers();
            }
            else
            {
                xright = DetermineMostLeftCoordinateFromLayers();
            }

            //* Start at the dike table top
            xcurrent = FXStart;
            // Example: FXStart 10, table width 3 and sign +1 give the points (10, h) and (13, h).
            ycurrent = FDikeTableHeight;

            AddRestprofilePoint(ref number, xcurrent, ycurrent);
            xcurrent = xcurrent + (double)sign * FDikeTableWidth;
            AddRestprofilePoint(ref number, xcurrent, ycurrent);

            // When the table end lies outside every layer, the point drops to the surface at the
            // same x, so the first step starts from soil.
            if (IsPointInAir(xcurrent, ycurrent))
            {
                ycurrent = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, xcurrent);
                AddRestprofilePoint(ref number, xcurrent, ycurrent);
            }
            // Each pass first tries slope 2. If no step is found and the point is in soil, it
            // tries slope 4 from the same point, because FindIntersectionPoint moves the point
            // only on success. If the probe ends in air, the point advances to the next surface
            // point. A pass that moves nothing repeats unchanged until the cap is reached.
            i = 0;
            do
            {
                i = i + 1;

                //* Start at the passive zone
                FindIntersectionPoint(sign, CSlope1, xright, zbot, ref xcurrent, ref ycurrent, ref LastFound, ref IsInAir);
                if (LastFound)
                {
                    AddRestprofilePoint(ref number, xcurrent, ycurrent);
                }

                //* If no intersection found, look at current zone
                if ((!LastFound) && (!IsInAir))
                {
                    FindIntersectionPoint(sign, CSlope2, xright, zbot, ref xcurrent, ref ycurrent, ref LastFound, ref IsInAir);
                    if (LastFound)
                    {
                        AddRestprofilePoint(ref number, xcurrent, ycurrent);
                    }
                }

                //* In air: remain on the surface
                if (IsInAir)
                {
                    MStabDatafunctions.GetnextpointOnSurface(FSurface, sign, ref xcurrent, ref ycurrent);
                    AddRestprofilePoint(ref number, xcurrent, ycurrent);
                }
            }
            while (!((Math.Abs(xcurrent - xright) < 0.001) || (Math.Abs(ycurrent - zbot) < 0.001) || (i >= CNumberSteps)));
            // A limit reached on the 100th pass still gives false, because i equals CNumberSteps
            // at that point.
            if (i < CNumberSteps)
            {
                Result = true;
            }

            // For roads wider than 0.1, the two ends are ordered, their heights are read from the
            // surface, and each bottom point is placed at zbot, moved left by the height drop.
            // Example: road end at x 20 with surface z 5 and zbot -5 gives a bottom x of 10.
            if (Math.Abs(FXRoadLeft - FXRoadRight) > 0.1)
            {
                if (FXRoadLeft > FXRoadRight)
                {
                    MStabDatafunctions.SwapDoubles(ref FXRoadLeft, ref FXRoadRight);
                }
                FYRoadLeft = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, FXRoadLeft);
                FYRoadRight = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, FXRoadRight);
                FYBotLeft = zbot;
                FYBotRight = zbot;
                FXBotLeft = FXRoadLeft - (Math.Abs(FYRoadLeft - FYBotLeft));
                FXBotRight = FXRoadRight - (Math.Abs(FYRoadRight - FYBotLeft));
            }
            else
            {
                // For a narrow road the heights and bottom points are zeroed, while the road x
                // values keep their zone-data values.
                FYRoadLeft = 0.0;
                FYRoadRight = 0.0;
                FXBotLeft = 0.0;
                FXBotRight = 0.0;
                FYBotLeft = 0.0;
                FYBotRight = 0.0;
            }

            return Result;
        }

        /// <summary>
        /// Methode om de zone te bepalen waarin een cirkel met straal ARad en
        /// middelpunt (AxMid,AzMid) valt indien het grondlaagprofiel AFlayers met
        /// het blokprofiel AFrestprofile wordt gesneden.
        ///
        /// Hierbij is binnen het blokprofiel gelegen zone I (instabiel)
        /// Rechts van het restprofiel dat hoger ligt dan AFsafeprofile is zone III (stabiel),
        /// rechts van het restprofiel is zone II (ongeschaad gebied).
        /// </summary>
        public void GetZoneNr(bool AIsBishopCalculation, double AXMid, double AZMid, double ARad, double AFSafety, double AXSurface, ref double Angle, ref int AZoneNr, ref int AExtraZone, double AZExit, ref bool APlaneIntesectsRestProfile)
        {
            // Sets AZoneNr to 1 (instabiel), 3 (stabiel) or one higher past the MHW point. It also
            // sets Angle, the signed angle at the circle centre between the surface point and the
            // rest-profile crossing, and AExtraZone, the zone with 5 marking a hit on the road
            // slope lines. When the DOV zone-3 shortcut applies, Angle and AExtraZone are left
            // untouched.
            double y0, XCoorRest = 0.0, ZCoorRest = 0.0, ZCoorSafe = 0.0, Angle2;
            int sign;
            double ClosedAngle;
            bool LDetermineZone = true;

            if (FRestProfile.Count == 0)
            {
                // The walk's success flag is ignored, so a profile capped at 100 passes is still
                // used.
                CreateRestProfile();
            }

            //Determine first whether circle intersects restprofile
            APlaneIntesectsRestProfile = CirkelIntersectsRestProfile(AXMid, AZMid, ARad, ref XCoorRest, ref ZCoorRest);

            //If DOV standaard: specifieke zone bepalingen
            if (isDOVCalculation)
            {
                //Bepaal veilig om het snijpunt met het restprofiel, indien er een snijpunt met het restprofiel is.
                if (FSafeProfile.Count == 0)
                {
                    CreateSafeProfile();
                }
                // If the crossing lies outside the safe profile's x range, no safe height is found
                // and the general determination below runs instead.
                if (APlaneIntesectsRestProfile && DetermineZSafeprofileAtX(XCoorRest, ref ZCoorSafe))
                {
                    //Zone III
                    if (ZCoorSafe > ZCoorRest)
                    {
                        // Zone 3 when the circle meets the rest profile below the safe profile at
                        // that x.
                        AZoneNr = 3;
                        LDetermineZone = false;
                    }
                }
            }
            if (LDetermineZone)
            {
                if (APlaneIntesectsRestProfile)
                {
                    // When the circle crosses the rest profile, the angle is kept at least this
                    // small in magnitude, so only an exact zero or the straight-plane case gives
                    // 0.
                    ClosedAngle = 0.000009999999999999999;
                }
                else
                {
                    ClosedAngle = 0.0;
                }

                Angle = 0.0;
                AZoneNr = 1;
                AExtraZone = 0;
                if (FStabilitySide == TStabilitySideSet.RightSide)
                {
                    sign = -1;
                }
                else
                {
                    sign = 1;
                }
                // Circles that do not reach AXSurface horizontally (within 0.001) keep zone 1,
                // angle 0 and extra zone 0.
                if ((Math.Abs(AXSurface - AXMid) <= ARad + 0.001))
                {
                    // At the circle's side the square root argument is near zero or slightly
                    // negative, so the centre height is used instead.
                    if ((Math.Abs(Math.Abs(AXSurface - AXMid) - ARad) < 0.001))
                    {
                        y0 = AZMid;
                    }
                    else
                    {
                        // Lower intersection of the vertical at AXSurface with the circle.
                        // Example: centre (0, 10), radius 5, AXSurface 3 gives y0 = 10 - 4 = 6.
                        y0 = AZMid - Math.Sqrt(ARad * ARad - (AXSurface - AXMid) * (AXSurface - AXMid));
                    }

                    // A point at or below the rest profile, or beyond its start on the outer side,
                    // counts as zone 1.
                    if (IsPointOnRestProfile(AXSurface, y0))
                    {
                        AZoneNr = 1;
                    }
                    else
                    {
                        AZoneNr = 3;
                        Angle = ClosedAngle;

                        //* Not a standard overtopping calculation
                        if ((AFSafety <= FSafetyZone1a) || (AFSafety <= FSafetyZone1b))
                        {
                            if (APlaneIntesectsRestProfile)
                            {
                                //* This loop will result in a straight plane (theta = 0)
                                if (ZCoorRest < AZExit)
                                {
                                    Angle = 0.0;
                                }
                                else
                                //* The angle is equal to the angle from the center of the circle to the surface,
                                //* minus the angle from the center of the circle to the restprofile
                                {
                                    // Both angles come from Atan2 and are in radians; their
                                    // difference is the arc between the surface point and the
                                    // crossing.
                                    Angle = Math.Atan2((y0 - AZMid), AXSurface - AXMid);
                                    Angle2 = Math.Atan2(ZCoorRest - AZMid, XCoorRest - AXMid);
                                    Angle = Angle - Angle2;
                                    // Math.Sign of an exact 0 is 0, so a zero difference stays 0
                                    // rather than being raised to ClosedAngle.
                                    if (Math.Abs(Angle) < ClosedAngle)
                                    {
                                        Angle = Math.Sign(Angle) * ClosedAngle;
                                    }
                                }
                            }
                        }
                    }

                    // The extra zone starts equal to the main zone and is replaced by 5 when the
                    // circle meets either road slope line.
                    AExtraZone = AZoneNr;

                    //* Determine whether the circle intersects the water at the toe of the dike
                    if (CirkelIntersectsZone3(AXMid, AZMid, ARad))
                    {
                        AExtraZone = 5;
                    }

                    //* This determination is incorrect for the inner dike slope between the MHW and the dike toe!!!
                    if (((sign) * AXSurface > (sign) * FXMHWInfluence) && ((AZMid - ARad) > FYMHWInfluence))
                    {
                        AZoneNr = AZoneNr + 1;
                        AExtraZone = AExtraZone + 1;
                    }
                }
            }
        }

        public int GetSpencerZoneNr(System.Collections.Generic.List<TPoints> ACoorArray)
        {
            // Returns 1 when the plane's entry point lies inside the rest profile, or when any
            // plane segment crosses the rest profile above the safe profile; otherwise returns 3.
            // ACoorArray must hold at least one point.
            int i, result;
            double x, y;
            double zCoorSafe = 0.0;

            if (FRestProfile.Count == 0)
            {
                CreateRestProfile();
            }

            result = 3;

            if (FStabilitySide == TStabilitySideSet.RightSide)
            {                
                // The entry point is the last coordinate for RightSide and the first otherwise; x
                // and y are then reused as outputs of the crossing tests.
                x = ACoorArray[ACoorArray.Count - 1].XCoor;
                y = ACoorArray[ACoorArray.Count - 1].ZCoor;
            }
            else
            {
                x = ACoorArray[0].XCoor;
                y = ACoorArray[0].ZCoor;
            }
            //* Point is in restprofile
            if (PointInRestProfile(x, y))
            {
                result = 1;
            }
            else
            {
                //* Line intersects restprofile
                for (i = 0; i < ACoorArray.Count - 1; i++)
                {
                    if (LineIntersectsRestProfile(ACoorArray[i], ACoorArray[i + 1], ref x, ref y))
                    {
                        // The safe profile is not built here; while it is empty no safe height is
                        // found, so only the entry-point test can give zone 1.
                        if (DetermineZSafeprofileAtX(x, ref zCoorSafe))
                        {
                            //* Point intersects restprofile above safeprofile: zone I
                            if (y > zCoorSafe)
                            {
                                result = 1;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Privefuncties
        /// </summary>
        private void InitializeLocalZoneData()
        {
            // Copies every zone setting plus the layer and surface references into fields, so that
            // the profile builders read a consistent set of values.
            FDikeTableHeight = FInterfaceData.ZoneData.DikeTableHeight;
            FDikeTableWidth = FInterfaceData.ZoneData.DikeTableWidth;
            FXStart = FInterfaceData.ZoneData.XStart;
            FXMHWInfluence = FInterfaceData.ZoneData.XMHWInfluence;
            FYMHWInfluence = FInterfaceData.ZoneData.YMHWInfluence;
            FSafetyZone1a = FInterfaceData.ZoneData.SafetyZone1a;
            FSafetyZone1b = FInterfaceData.ZoneData.SafetyZone1b;
            FSafetyZone2a = FInterfaceData.ZoneData.SafetyZone2a;
            FSafetyZone2b = FInterfaceData.ZoneData.SafetyZone2b;
            FXRoadLeft = FInterfaceData.ZoneData.XRoadLeft;
            FXRoadRight = FInterfaceData.ZoneData.XRoadRight;
            FYRoadLeft = FInterfaceData.ZoneData.YRoadLeft;
            FYRoadRight = FInterfaceData.ZoneData.YRoadRight;
            FXBotLeft = FInterfaceData.ZoneData.XBotLeft;
            FXBotRight = FInterfaceData.ZoneData.XBotRight;
            FYBotLeft = FInterfaceData.ZoneData.YBotLeft;
            FYBotRight = FInterfaceData.ZoneData.YBotRight;
            FSafetyZone3a = FInterfaceData.ZoneData.SafetyZone3a;
            FSafetyZone3b = FInterfaceData.ZoneData.SafetyZone3b;
            isDOVCalculation = FInterfaceData.ZoneData.IsDOVCalculation;
            XStartDOV = FInterfaceData.ZoneData.XStartDOV;
            YStartDOV = FInterfaceData.ZoneData.YStartDOV;
            XSafeprofileStart = FInterfaceData.ZoneData.XSafeprofileStart;
            FStabilitySide = FInterfaceData.ZoneData.StabilitySide;
            FStandardOvertopping = FInterfaceData.ZoneData.StandardOvertopping;
            FLayers = FInterfaceData.Layers;
            FSurface = FInterfaceData.SurfaceLine;
        }

        /// <summary>
        /// Lowest MinZ over all layers, or 0.0 when there are no layers. Example: MinZ values -3,
        /// -12 and -7 give -12.
        /// </summary>
        private double DetermineLowestCoordinateFromLayers()
        {
            double zCurrent = 0.0;
            int i;
            int CMaxNoLayers;
            CMaxNoLayers = FLayers.Length;

            if (CMaxNoLayers > 0)
            {
                zCurrent = FLayers[0].MinZ;
                for (i = 1; i < CMaxNoLayers; i++)
                {
                    zCurrent = Math.Min(zCurrent, FLayers[i].MinZ);
                }
            }

            return zCurrent;
        }

        // Determine most right coordinate from layerdata
        private double DetermineMostRightCoordinateFromLayers()
        {
            // Largest MaxX over all layers; the 100000.0 start value is returned only when there
            // are no layers.
            double result = 100000.0;
            int i;
            int CMaxNoLayers;
            CMaxNoLayers = FLayers.Length;

            if (CMaxNoLayers > 0)
            {
                result = FLayers[0].MaxX;
                for (i = 1; i < CMaxNoLayers; i++)
                {
                    result = Math.Max(result, FLayers[i].MaxX);
                }
            }

            return result;
        }

        private double DetermineMostLeftCoordinateFromLayers()
        {
            // Smallest MinX over all layers; the start value is returned only when there are no
            // layers.
            const double CMaxCoorLeft = -1000000.0;

            double result = CMaxCoorLeft;
            int i;
            int CMaxNoLayers;
            CMaxNoLayers = FLayers.Length;

            if (CMaxNoLayers > 0)
            {
                result = FLayers[0].MinX;
                for (i = 1; i < CMaxNoLayers; i++)
                {
                    result = Math.Min(result, FLayers[i].MinX);
                }
            }

            return result;
        }

        /// <summary>
        /// number is the caller's running point count and indexes the last point; a point within
        /// 0.001 of that last point in both x and z is skipped. Example: after (13, 5), the point
        /// (13.0005, 5) is not added.
        /// </summary>
        private void AddRestprofilePoint(ref int number, double xcoor, double ycoor)
        {
            const double CTolerance = 0.001;
            if (number == 0)
            {
                number = number + 1;
                TRestProfileRec rec;
                rec = new TRestProfileRec();
                rec.XCoor = xcoor;
                rec.YCoor = ycoor;
                FRestProfile.Add(rec);
            }
            else
            {
                if ((Math.Abs(xcoor - RestProfile[number - 1].XCoor) > CTolerance) || (Math.Abs(ycoor - RestProfile[number - 1].YCoor) > CTolerance))
                {
                    number = number + 1;
                    TRestProfileRec rec;
                    rec = new TRestProfileRec();
                    rec.XCoor = xcoor;
                    rec.YCoor = ycoor;
                    FRestProfile.Add(rec);

                }
            }
        }

        /// <summary>
        /// Same rule as AddRestprofilePoint, applied to the safe profile with its own count.
        /// </summary>
        private void AddSafeprofilePoint(ref int number, double xcoor, double ycoor)
        {
            const double CTolerance = 0.001;
            if (number == 0)
            {
                number = number + 1;
                TRestProfileRec rec;
                rec = new TRestProfileRec();
                rec.XCoor = xcoor;
                rec.YCoor = ycoor;
                FSafeProfile.Add(rec);
            }
            else
            {
                if ((Math.Abs(xcoor - FSafeProfile[number - 1].XCoor) > CTolerance) || (Math.Abs(ycoor - FSafeProfile[number - 1].YCoor) > CTolerance))
                {
                    number = number + 1;
                    TRestProfileRec rec;
                    rec = new TRestProfileRec();
                    rec.XCoor = xcoor;
                    rec.YCoor = ycoor;
                    FSafeProfile.Add(rec);
                }
            }
        }


        private bool IsPointInAir(double XCoor, double ZCoor)
        {
            // A layer number of -1 means that no layer contains the point.
            bool result = MStabDatafunctions.FindLayerNumberFromPoint(FLayers, XCoor, ZCoor) == -1;
            return result;
        }

        private void RemoveExcistingPoint(double XCoor, double ZCoor, System.Collections.Generic.List<double> LXIntersect, System.Collections.Generic.List<double> LZIntersect)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be visited. Every
            // match is removed from both lists, which keeps the x and z lists parallel.
            for (int i = (LXIntersect.Count - 1); i >= 0; i--)
            {
                if ((Math.Abs(LXIntersect[i] - XCoor) < 0.001) && (Math.Abs(LZIntersect[i] - ZCoor) < 0.001))
                {
                    LXIntersect.RemoveAt(i);
                    LZIntersect.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Probes a straight line from the current point down to AZBot, spread sideways by slope
        /// times drop. The point moves to the chosen layer crossing only when the layer between the
        /// two points has a RestSlope equal to ASlope.
        /// </summary>
        private void FindIntersectionPoint(int ASign, double ASlope, double AXLimit, double AZBot, ref double XCoor, ref double ZCoor, ref bool Found, ref bool IsInAir)
        {
            double xd, xss, zss;
            int number;
            System.Collections.Generic.List<double> xLIntersect = new System.Collections.Generic.List<double>();
            System.Collections.Generic.List<double> zLIntersect = new System.Collections.Generic.List<double>();

            Found = false;
            // IsInAir starts true, so a probe with no crossings sends the caller along the
            // surface.
            IsInAir = true;
            //* Endpoint is projected in the breach width
            xd = XCoor + ASign * Math.Abs(ZCoor - AZBot) * ASlope;

            //* Intersections from layers
            MStabDatafunctions.IntersectLineSoileAreas(FLayers, XCoor, ZCoor, xd, AZBot, xLIntersect, zLIntersect);

            //* Remove point itself from list of intersections
            RemoveExcistingPoint(XCoor, ZCoor, xLIntersect, zLIntersect);

            // With sign +1 the first listed crossing is taken, otherwise the last one.
            if (xLIntersect.Count > 0)
            {
                //* If righthandside of schematisation then take first intersection
                if (ASign > 0)
                {
                    xss = xLIntersect[0];
                    zss = zLIntersect[0];
                }
                else
                {
                    xss = xLIntersect[xLIntersect.Count - 1];
                    zss = zLIntersect[zLIntersect.Count - 1];
                }

                //* Also gives the layer number
                number = MStabDatafunctions.FindLayerNumberFromPoint(FLayers, (XCoor + xss) / 2.0, (ZCoor + zss) / 2.0);

                IsInAir = number == -1;
                if (!IsInAir)
                {
                    // StabSoilData is indexed by the layer's MaterialNumber; the tolerance of 0.01
                    // separates slope 2 from slope 4.
                    Found = Math.Abs(InterfaceData.StabSoilData[FLayers[number].MaterialNumber].RestSlope - ASlope) < 0.01;
                }
                if (Found)
                {
                    XCoor = xss;
                    ZCoor = zss;
                }
            }
        }

        // Creeer veilige profiel
        private void CreateSafeProfile()
        {
            // Starts at the surface point at XSafeprofileStart and then copies the surface points
            // on the walk side of it. Any point higher than the start is lowered to halfway
            // between the two heights. Example: start z 2 and surface z 6 give z 4.
            int i, number;
            number = 0;
            double zCoorSafeprofileStart = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, XSafeprofileStart);
            AddSafeprofilePoint(ref number, XSafeprofileStart, zCoorSafeprofileStart);
            double x, z0, zn;

            // Startpositie bepalen
            if (FStabilitySide == TStabilitySideSet.RightSide)
            {
                // RightSide runs from the last surface point to the first and keeps points left of
                // the start.
                int fstop = FSurface.GetUpperBound(0);
                int fstart = FSurface.GetLowerBound(0);
                for (i = fstop; i >= fstart; i--)
                {
                    x = FSurface[i].XCoor;
                    z0 = FSurface[i].ZCoor;
                    if (x < XSafeprofileStart)
                    {
                        if (z0 > zCoorSafeprofileStart)
                        {
                            zn = 0.5 * (zCoorSafeprofileStart + z0);
                            AddSafeprofilePoint(ref number, x, zn);
                        }
                        else
                        {
                            AddSafeprofilePoint(ref number, x, z0);
                        }
                    }
                }
            }
            else
            {
                int fstart = FSurface.GetLowerBound(0) + 1; //* First coordinate is the start of the dike table
                int fstop = FSurface.GetUpperBound(0);
                for (i = fstart; i <= fstop; i++)
                {
                    x = FSurface[i].XCoor;
                    if (x > XSafeprofileStart)
                    {
                        z0 = FSurface[i].ZCoor;
                        if (z0 > zCoorSafeprofileStart)
                        {
                            zn = 0.5 * (zCoorSafeprofileStart + z0);
                            AddSafeprofilePoint(ref number, x, zn);
                        }
                        else
                        {
                            AddSafeprofilePoint(ref number, x, z0);
                        }
                    }
                }
            }
        }

        private void addPointsAtSurfaceFromTo(ref int ANumber, double aStartX, double aEndX)
        {
            // Adds the surface points strictly between aStartX and aEndX, skipping the first
            // surface point. The break at the first point at or past aEndX relies on the surface x
            // values rising.
            for (int j = FSurface.GetLowerBound(0) + 1; j <= FSurface.GetUpperBound(0); j++)
            {
                double xcoor = FSurface[j].XCoor;
                double ycoor = FSurface[j].ZCoor;
                if (xcoor > aStartX)
                {
                    if (xcoor < aEndX)
                    {
                        AddRestprofilePoint(ref ANumber, xcoor, ycoor);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Traces the surface at level YStartDOV up to XStartDOV, then runs the same slope walk and
        /// road setup as CreateRestProfile from the last point. Returns true when the walk ends
        /// before 100 passes.
        /// </summary>
        private bool CreateDOVRestprofile()
        {
            //* Calculation parameters
            const int CNumberSteps = 100;
            double CSlope1, CSlope2;
            int number;
            double xcurrent, ycurrent, xright, zbot;
            int sign;
            bool LastFound = false;
            bool IsInAir = false;

            bool result = false;
            CSlope1 = 2.0;
            CSlope2 = 4.0;

            number = 0;
            // Determine lowest inlayer
            zbot = DetermineLowestCoordinateFromLayers();

            //* Determine whether (standing) soil layers are to the right of the dike or to the left
            if (FStabilitySide == TStabilitySideSet.RightSide)
            {
                sign = -1;
            }
            else
            {
                sign = 1;
            }

            if (sign > 0)
            {
                xright = DetermineMostRightCoordinateFromLayers();
            }
            else
            {
                xright = DetermineMostLeftCoordinateFromLayers();
            }

            // x positions where the surface meets level YStartDOV; only the RightSide branch below
            // adds points from them.
            System.Collections.Generic.List<double> xCoords = MStabDatafunctions.GetAllXAtSurface(FSurface, YStartDOV);

            int count = xCoords.Count;

            if (count > 0)
            {
                if (FStabilitySide == TStabilitySideSet.RightSide)
                {
                    if (xCoords[0] < XStartDOV)
                    {
                        AddRestprofilePoint(ref number, xCoords[0], YStartDOV);
                    }
                    // For consecutive crossings up to XStartDOV, a surface midpoint below the
                    // level means the surface dips between them, so those surface points are added
                    // before the next crossing. Example: crossings at 2 and 8 with level 3, and
                    // surface z 1 at x 5: the surface points between 2 and 8 are added, then (8,
                    // 3).
                    for (int j = 1; j < xCoords.Count; j++)
                    {
                        double xmid;
                        double zAtXmid;
                        if (xCoords[j] <= XStartDOV)
                        {
                            xmid = 0.5 * (xCoords[j] + xCoords[j - 1]);
                            zAtXmid = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, xmid);
                            if (zAtXmid < YStartDOV)
                            {
                                addPointsAtSurfaceFromTo(ref number, xCoords[j - 1], xCoords[j]);
                            }
                            AddRestprofilePoint(ref number, xCoords[j], YStartDOV);
                        }
                        else
                        {
                            // The first crossing past XStartDOV ends the tracing: the point at
                            // XStartDOV is added at the level when the surface lies higher there,
                            // and otherwise the surface is followed up to XStartDOV.
                            if (xCoords[j - 1] < XStartDOV)
                            {
                                double zCoordAtXStart = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, XStartDOV);
                                if (zCoordAtXStart > YStartDOV)
                                {
                                    AddRestprofilePoint(ref number, XStartDOV, YStartDOV);
                                }
                                else
                                {
                                    addPointsAtSurfaceFromTo(ref number, xCoords[j - 1], XStartDOV);
                                    AddRestprofilePoint(ref number, XStartDOV, zCoordAtXStart);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            if (number == 0)
            {
                // With no point traced, the second surface point starts the profile, so the
                // surface needs at least two points.
                double xKenmerk = FSurface[1].XCoor;
                double zKenmerk = FSurface[1].ZCoor;
                AddRestprofilePoint(ref number, xKenmerk, zKenmerk);
            }

            // The profile now holds at least one point, so number - 1 is a valid index.
            double xLast = FRestProfile[number - 1].XCoor;
            double zLast = FRestProfile[number - 1].YCoor;
            if (xLast < XStartDOV)
            {
                addPointsAtSurfaceFromTo(ref number, xLast, XStartDOV);
            }
            // The point at XStartDOV uses the lower of the level and the surface; a duplicate of
            // the last point is dropped by the 0.001 rule.
            double zlaatste = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, XStartDOV);
            if (YStartDOV < zlaatste)
            {
                AddRestprofilePoint(ref number, XStartDOV, YStartDOV);
            }
            else
            {
                AddRestprofilePoint(ref number, XStartDOV, zlaatste);
            }
            xLast = FRestProfile[number - 1].XCoor;
            zLast = FRestProfile[number - 1].YCoor;
            // Same pass logic and stop rules as the standard walk, starting from the profile's
            // last point.
            int i = 0;
            do
            {
                i++;

                //* Start at the passive zone
                FindIntersectionPoint(sign, CSlope1, xright, zbot, ref xLast, ref zLast, ref LastFound, ref IsInAir);
                if (LastFound)
                {
                    AddRestprofilePoint(ref number, xLast, zLast);
                }

                //* If no intersection found, look at current zone
                if ((!LastFound) && (!IsInAir))
                {
                    FindIntersectionPoint(sign, CSlope2, xright, zbot, ref xLast, ref zLast, ref LastFound, ref IsInAir);
                    if (LastFound)
                    {
                        AddRestprofilePoint(ref number, xLast, zLast);
                    }
                }

                //* In air: remain on the surface
                if (IsInAir)
                {
                    MStabDatafunctions.GetnextpointOnSurface(FSurface, sign, ref xLast, ref zLast);
                    AddRestprofilePoint(ref number, xLast, zLast);
                }
            }
            while (!((Math.Abs(xLast - xright) < 0.001) || (Math.Abs(zLast - zbot) < 0.001) || (i >= CNumberSteps)));
            if (i < CNumberSteps)
            {
                result = true;
            }

            // Road and bottom points are set exactly as in CreateRestProfile.
            if (Math.Abs(FXRoadLeft - FXRoadRight) > 0.1)
            {
                if (FXRoadLeft > FXRoadRight)
                {
                    MStabDatafunctions.SwapDoubles(ref FXRoadLeft, ref FXRoadRight);
                }
                FYRoadLeft = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, FXRoadLeft);
                FYRoadRight = MStabDatafunctions.GetZCoordinateSurfaceAtX(FSurface, FXRoadRight);
                FYBotLeft = zbot;
                FYBotRight = zbot;
                FXBotLeft = FXRoadLeft - (Math.Abs(FYRoadLeft - FYBotLeft));
                FXBotRight = FXRoadRight - (Math.Abs(FYRoadRight - FYBotLeft));
            }
            else
            {
                FYRoadLeft = 0.0;
                FYRoadRight = 0.0;
                FXBotLeft = 0.0;
                FXBotRight = 0.0;
                FYBotLeft = 0.0;
                FYBotRight = 0.0;
            }

            return result;
        }

        //**** ZONE CALCULATION SECTION ************************

        /// <summary>
        /// Determines whether circle with radius and mid point (AXMid and AZMid) intersects the restprofile.
        /// </summary>
        private bool CirkelIntersectsRestProfile(double AXMid, double AZMid, double ARad, ref double AXRestProfile, ref double AZRestProfile)
        {
            // Checks the rest-profile segments in order and stops at the first one with a circle
            // intersection inside its bounding box. If both intersections fall on that segment,
            // RightSide keeps the one with the larger x and the other side keeps the smaller x.
            // With fewer than two profile points the result is false.
            bool result;
            int i;
            int aantal = 0;
            double x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0;
            bool intersects;
            i = 1;
            intersects = false;
            while (!((i >= FRestProfile.Count) || (intersects)))
            {
                MStabDatafunctions.Intersect_Circle_line(AXMid, AZMid, ARad, RestProfile[i - 1].XCoor, RestProfile[i].XCoor, RestProfile[i - 1].YCoor, RestProfile[i].YCoor, ref aantal, ref x1, ref y1, ref x2, ref y2);
                if (aantal > 0)
                {
                    intersects = Zones.PointBetweenPoints(RestProfile[i].XCoor, RestProfile[i].YCoor, RestProfile[i - 1].XCoor, RestProfile[i - 1].YCoor, x1, y1);
                    if (intersects)
                    {
                        AXRestProfile = x1;
                        AZRestProfile = y1;
                    }
                    if (aantal > 1)
                    {
                        if (Zones.PointBetweenPoints(RestProfile[i].XCoor, RestProfile[i].YCoor, RestProfile[i - 1].XCoor, RestProfile[i - 1].YCoor, x2, y2))
                        {
                            if (intersects)
                            {
                                if ((FStabilitySide == TStabilitySideSet.RightSide))
                                {
                                    if (x2 > x1)
                                    {
                                        AXRestProfile = x2;
                                        AZRestProfile = y2;
                                    }
                                }
                                else if (x2 < x1)
                                {
                                    AXRestProfile = x2;
                                    AZRestProfile = y2;
                                }
                            }
                            else
                            {
                                intersects = true;
                                AXRestProfile = x2;
                                AZRestProfile = y2;
                            }
                        }
                    }
                }
                i = i + 1;
            }
            result = intersects;
            return result;
        }

        /// <summary>
        /// Returns true at once for points beyond the profile's first x on the outer side.
        /// Otherwise the first segment whose x span contains AXCoor is intersected with a vertical
        /// line extended 10 beyond its heights. The result is true when AZCoor lies below that
        /// height plus 0.001. If no segment spans the x, the result is false.
        /// </summary>
        private bool IsPointOnRestProfile(double AXCoor, double AZCoor)
        {
            bool result = false;
            int i;
            bool isonprofile;
            double ayr, bzr;
            double azstar = 0.0;
            double aystar = 0.0;
            i = 1;
            if ((FStabilitySide == TStabilitySideSet.RightSide))
            {
                isonprofile = AXCoor > RestProfile[0].XCoor;
            }
            else
            {
                isonprofile = AXCoor < RestProfile[0].XCoor;
            }
            result = isonprofile;
            while (!((i >= FRestProfile.Count) || (isonprofile)))
            {
                //* Intersect not an endpoint
                if ((AXCoor >= Math.Min(RestProfile[i].XCoor, RestProfile[i - 1].XCoor)) && (AXCoor <= Math.Max(RestProfile[i].XCoor, RestProfile[i - 1].XCoor)))
                {
                    isonprofile = true;
                    ayr = Math.Min(RestProfile[i].YCoor, RestProfile[i - 1].YCoor) - 10.0;
                    bzr = Math.Max(RestProfile[i].YCoor, RestProfile[i - 1].YCoor) + 10.0;
                    MStabDatafunctions.IntersectLines(RestProfile[i].XCoor, RestProfile[i].YCoor, RestProfile[i - 1].XCoor, RestProfile[i - 1].YCoor, AXCoor, ayr, AXCoor, bzr, ref azstar, ref aystar);
                    result = (AZCoor < aystar + 0.001);
                }
                i = i + 1;
            }
            return result;
        }

        /// <summary>
        /// Methode om te bepalen of een cirkel het intredepunt zone 3 raakt;
        /// </summary>
        private bool CirkelIntersectsZone3(double Axmid, double AZMid, double ARad)
        {
            // Tested only for roads wider than 0.5. The left line runs from the road's left end to
            // its bottom point, and the right line is tried only when the left line gives no
            // intersection.
            bool result;
            int aantal;
            double axs2 = 0.0, ays2 = 0.0, axs1 = 0.0, ays1 = 0.0;
            aantal = 0;
            if (Math.Abs(FXRoadLeft - FXRoadRight) > 0.5)
            {
                MStabDatafunctions.Intersect_Circle_line(Axmid, AZMid, ARad, FXRoadLeft, FXBotLeft, FYRoadLeft, FYBotLeft, ref aantal, ref axs1, ref ays1, ref axs2, ref ays2);
                if (aantal == 0)
                {
                    MStabDatafunctions.Intersect_Circle_line(Axmid, AZMid, ARad, FXRoadRight, FXBotRight, FYRoadRight, FYBotRight, ref aantal, ref axs1, ref ays1, ref axs2, ref ays2);
                }
            }

            result = aantal > 0;
            return result;
        }

        /// <summary>
        /// Methode om de x-coordinaat van het restprofiel bij gegeven ys-coordinaat te bepalen
        /// </summary>
        private bool DetermineXRestProfileAtY(double aYS, ref double aXS)
        {
            // Intersects a horizontal line at aYS, spanning the first to the last profile x, with
            // each segment in turn; the first crossing gives aXS. The profile must not be empty.
            int i;
            double axls, axrs;
            double axs = 0.0, ays = 0.0;
            bool LFound = false;
            axls = FRestProfile[0].XCoor;
            axrs = FRestProfile[FRestProfile.Count - 1].XCoor;
            for (i = 1; i < FRestProfile.Count; i++)
            {
                if (MStabDatafunctions.IntersectLines(axls, aYS, axrs, aYS, FRestProfile[i - 1].XCoor, FRestProfile[i - 1].YCoor, FRestProfile[i].XCoor, FRestProfile[i].YCoor, ref axs, ref ays))
                {
                    LFound = true;
                    aXS = axs;
                    break;
                }
            }
            return LFound;
        }

        /// <summary>
        /// Bepaal het veilige profiel op x-coordinaat Ax. Moet buiten calculatie gebied gebeuren!
        /// </summary>
        private bool DetermineZSafeprofileAtX(double Ax, ref double Az)
        {
            // Linear interpolation on the first safe segment whose x span contains Ax; outside all
            // spans the result is false and Az is left unchanged. Example: segment (0, 2) to (10,
            // 4) with Ax 5 gives 3.
            bool result;
            int i;
            double xmax;
            double xmin;
            bool LFound = false;
            for (i = 0; i < SafeProfile.Count - 1; i++)
            {
                xmax = Math.Max(SafeProfile[i].XCoor, SafeProfile[i + 1].XCoor);
                xmin = Math.Min(SafeProfile[i].XCoor, SafeProfile[i + 1].XCoor);
                if ((Ax >= xmin) && (Ax <= xmax))
                {
                    Az = MStabDatafunctions.LinInpolY(SafeProfile[i].XCoor, SafeProfile[i].YCoor, SafeProfile[i + 1].XCoor, SafeProfile[i + 1].YCoor, Ax);
                    LFound = true;
                    break;
                }
            }
            result = LFound;
            return result;
        }

        /// <summary>
        /// Methode om te bepalen of een lijn het restprofiel snijdt.
        /// </summary>
        private bool LineIntersectsRestProfile(TPoints aCoorStart, TPoints aCoorEnd, ref double AXs, ref double AYs)
        {
            // Result comes from the first rest-profile segment, in profile order, that the line
            // crosses.
            int i;
            bool result = false;
            for (i = 1; i < FRestProfile.Count; i++)
            {
                result = MStabDatafunctions.IntersectLines(aCoorStart.XCoor, aCoorStart.ZCoor, aCoorEnd.XCoor, aCoorEnd.ZCoor, FRestProfile[i - 1].XCoor, FRestProfile[i - 1].YCoor, FRestProfile[i].XCoor, FRestProfile[i].YCoor, ref AXs, ref AYs);
                if (result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Inside means beyond the profile's x at the same height, toward the walk side. The result
        /// is false for an empty profile or when no segment reaches that height.
        /// </summary>
        private bool PointInRestProfile(double XCoor, double YCoor)
        {
            double XRest = 0.0;
            bool result = false;

            if (FRestProfile.Count > 0)
            {
                if (DetermineXRestProfileAtY(YCoor, ref XRest))
                {
                    if ((FStabilitySide == TStabilitySideSet.RightSide))
                        result = XCoor > XRest;
                    else
                        result = XCoor < XRest;
                }
            }

            return result;
        }
    }
}
