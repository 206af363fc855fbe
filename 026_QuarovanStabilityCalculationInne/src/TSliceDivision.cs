/*
 * Builds the list of vertical slices that a slope stability calculation works on, for a circular
 * plane, an uplift plane (two circles joined by a horizontal line at _ztangent), a Spencer
 * polyline or a horizontal balance plane. The caller fills the geometry, the water and head lines,
 * the slip plane parameters and CalculationType through properties, then calls
 * DivideFailureSurfaceInSlices, which picks one division routine. Each routine adds an end slice
 * at _xLeftSurface and at _xRight. It then calls NextSlice for every x where something changes
 * along the plane: geometry points, line vertices, and crossings of layers, freatic, water and
 * head lines with the plane. The list is then sorted, wide gaps are split toward StriveSlice, each
 * slice gets its right edge from its neighbour, and the closing slice at _xRight is dropped; the
 * lift and horizontal balance routines also remove slices whose middle lies above the surface.
 */
using System;
using System.Collections.Generic;


namespace Quarovan.Stability.Calculation.Inner
{

    /// <summary>
    /// Inputs are plain fields behind get/set properties and nothing is checked on set, so every
    /// property that the chosen calculation type reads must be filled before
    /// DivideFailureSurfaceInSlices runs.
    /// </summary>
    public class TSliceDivision
    {
        /// <summary>
        /// Result list. While it is being built, each slice holds only its left edge and new slices
        /// are appended unsorted; the division routines sort it afterwards and fill in the right
        /// edges.
        /// </summary>
        private List<Tslice> _slices = new List<Tslice>();
        /// <summary>
        /// Slice count that AddSlices, RemoveASlice and the explicit decrement after each RemoveAt
        /// keep equal to _slices.Count. NextSlice and the loops use it as the list length, so a
        /// value set through NSlices that differs from the list changes which slices they visit.
        /// </summary>
        private int _nSlices;
        /// <summary>
        /// Target number of slices over the width from _xLeftSurface to _xRight;
        /// DivideLargeSlicesInSmaller derives its standard slice width from it.
        /// </summary>
        private int _striveSlice;
        private TPoints[] _surfaceLine;
        private TPoints[] _freaticLine;
        private TPoints[] _geometryPoints;
        /// <summary>
        /// Only the x of each point is read, as an extra slice boundary, in the circle and lift
        /// routines.
        /// </summary>
        private List<TPoints> _PLLinePoints = new List<TPoints>(); //some extra points for proper slice division
        private TWaterLineRecord[] _WaterLines;
        private TPoints[][] _PLLine;
        private TLayerRecord[] _Layers;
        /// <summary>
        /// Chooses both the shape of the slip plane (see DetermineZBottom) and the division routine
        /// (see DivideFailureSurfaceInSlices).
        /// </summary>
        private TCalculationTypeSet _CalculationType;
        /// <summary>
        /// Read only for csLiftSpencer, where it decides which side of the plane follows a circle
        /// and which side becomes a straight line to the surface.
        /// </summary>
        private bool _LeftSideIsActive;
        /// <summary>
        /// Together with _xRight this bounds the sliding mass; apart from the two end slices,
        /// NextSlice creates slices only strictly between these two values.
        /// </summary>
        private double _xLeftSurface;
        private double _xRight;
        /// <summary>
        /// Centre of the active circle. For the circle methods this is the only circle, with radius
        /// _Radius; for lift, the active and passive centres form two circles whose radii reach
        /// down to _ztangent.
        /// </summary>
        private double _xMidActive;
        private double _zMidActive;
        private double _Radius;
        private double _xMidpassive;
        private double _zMidpassive;
        /// <summary>
        /// Height of the horizontal part of the lift plane, and of the whole plane for horizontal
        /// balance.
        /// </summary>
        private double _ztangent;
        /// <summary>
        /// Set at the start of DivideFailureSurfaceInSlices; the layer filters compare each layer's
        /// MaxZ with it to skip layers lying wholly below the plane.
        /// </summary>
        private double _LowestZ;
        /// <summary>
        /// Spencer slip plane as a polyline, read in array order and expected to run in increasing
        /// x; the Spencer routines index its first two and last two points, so it needs at least
        /// two.
        /// </summary>
        private TPoints[] _SlipPoints;

        public TSliceDivision()
        {
            _nSlices = 0;
        }

        /// <summary>
        /// Setting this does not touch Slices.
        /// </summary>
        public int NSlices
        {
            get { return _nSlices; }
            set
            {
                _nSlices = value;
            }
        }

        public List<Tslice> Slices
        {
            // Returns the internal list itself, so changes the caller makes to it also change this
            // object's result.
            get { return _slices; }
        }

        public int StriveSlice
        {
            get { return _striveSlice; }
            set { _striveSlice = value; }
        }

        public TPoints[] SurfaceLine
        {
            get { return _surfaceLine; }
            set { _surfaceLine = value; }
        }

        public TPoints[] FreaticLine
        {
            get { return _freaticLine; }
            set { _freaticLine = value; }
        }

        public TPoints[] GeometryPoints
        {
            get { return _geometryPoints; }
            set { _geometryPoints = value; }
        }

        public List<TPoints> PLLinePoints
        {
            get { return _PLLinePoints; }
        }

        public TWaterLineRecord[] WaterLines
        {
            get { return _WaterLines; }
            set { _WaterLines = value; }
        }

        public TPoints[][] PLLines
        {
            get { return _PLLine; }
            set { _PLLine = value; }
        }

        public TLayerRecord[] Layers
        {
            get { return _Layers; }
            set { _Layers = value; }
        }

        public TCalculationTypeSet CalculationType
        {
            get { return _CalculationType; }
            set { _CalculationType = value; }
        }

        public bool LeftSideIsActive
        {
            get { return _LeftSideIsActive; }
            set { _LeftSideIsActive = value; }
        }

        public double XLeftSurface
        {
            get { return _xLeftSurface; }
            set { _xLeftSurface = value; }
        }

        /// <summary>
        /// Backs _xRight, the right end of the sliding mass.
        /// </summary>
        public double XRightSurface
        {
            get { return _xRight; }
            set { _xRight = value; }
        }

        public double XMidActive
        {
            get { return _xMidActive; }
            set { _xMidActive = value; }
        }

        public double ZMidActive
        {
            get { return _zMidActive; }
            set { _zMidActive = value; }
        }

        public double Radius
        {
            get { return _Radius; }
            set { _Radius = value; }
        }

        public double XMidpassive
        {
            get { return _xMidpassive; }
            set { _xMidpassive = value; }
        }

        public double ZMidpassive
        {
            get { return _zMidpassive; }
            set { _zMidpassive = value; }
        }

        public double ZTangent
        {
            get { return _ztangent; }
            set { _ztangent = value; }
        }

        public TPoints[] SlipPoints
        {
            get { return _SlipPoints; }
            set { _SlipPoints = value; }
        }

        /// <summary>
        /// Divide failure surface in slices.
        /// </summary>
        public void DivideFailureSurfaceInSlices()
        {
            // _LowestZ is computed first because the layer filters in every division routine
            // compare against it.
            _LowestZ = DetermineLowestSlidePlaneZ();
            // Nothing here clears Slices; the routines append to whatever the list already holds.
            // Calculation types not listed leave Slices untouched, and the bool results of the
            // lift, Spencer and horizontal balance routines are not passed on.
            switch (_CalculationType)
            {
                case TCalculationTypeSet.csBishop:
                case TCalculationTypeSet.csFellenius:
                case TCalculationTypeSet.csBishopProb:
                    SliceDivisionCircle();

                    break;

                case TCalculationTypeSet.csLift:
                case TCalculationTypeSet.csLiftSpencer:
                    SliceDivisionLift();
                    break;

                case TCalculationTypeSet.csSpencer:
                    SliceDivisionSpencer();
                    break;

                case TCalculationTypeSet.csHorizontalBalance:
                    SliceDevisionHorizontalBalanceCalculation();
                    break;
            }
        }


        #region Spencer

        /// <summary>
        /// Adds the closing slice whose left edge sits at _xRight; it only gives the last real
        /// slice its right edge in FillRightSide and is removed right after. ANSlipPoints is the
        /// slip point count, so the last plane segment is used.
        /// </summary>
        private void AddLastSpencerSlice(int ANSlipPoints)
        {
            double xi = 0;
            double zi = 0;
            Tslice slice;

            slice = new Tslice();
            slice.xLeft = _xRight;
            double zTop = MStabDatafunctions.ZTopAtSurface(_xRight, _surfaceLine);
            slice.ZTopLeft = zTop;
            double zBot = MStabDatafunctions.ZBottomAtSurface(_xRight, _surfaceLine);
            // Where the surface has one height at _xRight, the edge shrinks to that point.
            // Otherwise the surface line has a vertical part there, and the bottom is taken where
            // that vertical crosses the last slip segment, falling back to the lower surface
            // height when they do not meet.
            if (Math.Abs(zTop - zBot) < 0.001)
            {
                slice.ZBottomLeft = zBot;
            }
            else if(MStabDatafunctions.IntersectLines(_xRight, zTop, _xRight, zBot,
                _SlipPoints[ANSlipPoints - 2].XCoor, _SlipPoints[ANSlipPoints - 2].ZCoor,
                _SlipPoints[ANSlipPoints - 1].XCoor, _SlipPoints[ANSlipPoints - 1].ZCoor,
                ref zi, ref xi))
            {
                // The second ref output of IntersectLines is stored as a height here, while the
                // other callers use the first output as an x position, so xi holds a z value
                // despite its name.
                slice.ZBottomLeft = xi;
            }
            else
            {
                slice.ZBottomLeft = zBot;
            }
            AddSlices(slice);
        }

        /// <summary>
        /// Same as AddLastSpencerSlice, but at _xLeftSurface and with the first slip segment; this
        /// slice becomes slice 0, which NextSlice never compares against.
        /// </summary>
        private void AddFirstSpencerSlice()
        {
            double zBot = 0, zTop = 0;
            Tslice slice;
            double xi = 0;
            double zi = 0;
            slice = new Tslice();
            slice.xLeft = _xLeftSurface;
            zTop = MStabDatafunctions.ZTopAtSurface(_xLeftSurface, _surfaceLine);
            slice.ZTopLeft = zTop;
            zBot = MStabDatafunctions.ZBottomAtSurface(_xLeftSurface, _surfaceLine);
            if (Math.Abs(zTop - zBot) < 0.001)
            {
                slice.ZBottomLeft = zBot;
            }
            else if (MStabDatafunctions.IntersectLines(_xLeftSurface, zTop, _xLeftSurface, zBot,
                _SlipPoints[0].XCoor, _SlipPoints[0].ZCoor,
                _SlipPoints[1].XCoor, _SlipPoints[1].ZCoor,
                ref zi, ref xi))
            {
                slice.ZBottomLeft = xi;
            }
            else
            {
                slice.ZBottomLeft = zBot;
            }
            
            AddSlices(slice);
        }
        #endregion

        #region sliceroutines

        /// <summary>
        /// Add a single slice.
        /// </summary>
        /// <param name="aSlice">slice to add</param>
        private void AddSlices(Tslice aSlice)
        {
            // Appends without sorting or checking for duplicates; CreateGeometryItems runs now
            // with only the left edge known and again in FillRightSide once both edges are set.
            _slices.Add(aSlice);
            aSlice.CreateGeometryItems();
            _nSlices = _slices.Count;
        }

        private void swapslices(ref Tslice first, ref Tslice second)
        {
            // Exchanges the six edge coordinates by copying values between the two objects. The
            // references stay where they are, so list positions do not change, other Tslice fields
            // are not exchanged and CreateGeometryItems is not rerun.
            double helpxLeft = first.xLeft;
            double helpzTopLeft = first.ZTopLeft;
            double helpzBottomLeft = first.ZBottomLeft;
            double helpxRight = first.xRight;
            double helpzTopRight = first.ZTopRight;
            double helpzBottomRight = first.ZBottomRight;

            first.xLeft = second.xLeft;
            first.ZTopLeft = second.ZTopLeft;
            first.ZBottomLeft = second.ZBottomLeft;
            first.xRight = second.xRight;
            first.ZTopRight = second.ZTopRight;
            first.ZBottomRight = second.ZBottomRight;

            second.xLeft = helpxLeft;
            second.ZTopLeft = helpzTopLeft;
            second.ZBottomLeft = helpzBottomLeft;
            second.xRight = helpxRight;
            second.ZTopRight = helpzTopRight;
            second.ZBottomRight = helpzBottomRight;
        }

        /// <summary>
        /// Remove a single slice.
        /// </summary>
        /// <param name="ANumber">number to remove </param>
        private void RemoveASlice(int ANumber)
        {
            // RemoveAt shifts later slices down one index, which is why the pruning loops that
            // call this walk from the end of the list.
            _slices.RemoveAt(ANumber);
            _nSlices--;
        }

        /// <summary>
        /// Will add a slice if not yet there at position Axcoor
        /// </summary>
        /// <param name="AXCoor">x-coordinate</param>
        private void NextSlice(double AXCoor)
        {
            bool ItExist;
            Tslice FSlice;
            int i;
            // Only an x strictly inside the plane, more than 0.001 from either end, gets a slice;
            // the two end slices are added by their own routines.
            if (AXCoor > _xLeftSurface + 0.001 && AXCoor < _xRight - 0.001)
            {
                // The search starts at index 1, skipping the slice at _xLeftSurface, which cannot
                // match an x inside the range, and stops at index _nSlices - 1; so the first and
                // last slices must already be in the list. Example: with slices at 0, 10 and 4.0,
                // x = 4.0005 matches and adds nothing, while x = 4.002 adds a new slice.
                i = 0;
                do
                {
                    i++;
                    ItExist = (Math.Abs(AXCoor - Slices[i].xLeft) < 0.001);
                } while (!(ItExist || i == _nSlices - 1));
                if (!ItExist)
                {
                    FSlice = new Tslice();
                    try
                    {
                        FSlice.xLeft = AXCoor;
                        FSlice.ZTopLeft = MStabDatafunctions.ZTopAtSurface(AXCoor, _surfaceLine); //surface
                        // The bottom comes from the slip plane of the current calculation type, so
                        // each slice edge runs from the surface down to that plane.
                        FSlice.ZBottomLeft = DetermineZBottom(AXCoor);
                        AddSlices(FSlice);
                    }
                    finally
                    {
                        FSlice = null;
                    }
                }
            }
        }

        private void DivideLargeSlicesInSmaller()
        {
            int i, j, last, NSmall;
            double Distance, StandDistance, XTussen;
            int TempStrive = _striveSlice;
            // Standard width is the plane width divided by StriveSlice; a StriveSlice of zero
            // gives an infinite width, so no gap is split.
            StandDistance = (_xRight - _xLeftSurface) / TempStrive;
            // last is fixed before the loop. NextSlice appends at the end, so indexes below last
            // keep pointing at the sorted original slices while new ones are added, and the new
            // slices are not split again.
            last = _nSlices;
            i = 0;
            for (; i <= last - 2; i++)
            {
                Distance = Slices[i + 1].xLeft - Slices[i].xLeft;
                // A gap is split only when it exceeds 1.2 standard widths, and then into NSmall +
                // 1 equal parts. Example: width 20 and StriveSlice 10 give 2.0; a gap of 5 gives
                // NSmall 2 and new edges 1.667 and 3.333 past its left edge, while a gap of 2.3
                // stays as it is.
                if (Distance > 1.2 * StandDistance)
                {
                    //te groot
                    NSmall = Convert.ToInt32(Math.Floor(Distance/StandDistance));
                    XTussen = Distance / (NSmall + 1);
                    for (j = 1; j <= NSmall; j++)
                    {
                        NextSlice(Slices[i].xLeft + j*XTussen);
                    }
                }
            }
        }

        private void FillRightSide()
        {
            // Relies on the list being sorted along x: each slice's right edge is copied from the
            // next slice's left edge, and CreateGeometryItems is rerun now that both edges are
            // known. The final slice gets no right edge, which is why every routine removes it
            // afterwards.
            for (int i = 0; i <= _nSlices - 2; i++)
            {
                Slices[i].xRight = Slices[i + 1].xLeft;
                Slices[i].ZTopRight = Slices[i + 1].ZTopLeft;
                Slices[i].ZBottomRight = Slices[i + 1].ZBottomLeft;
                Slices[i].CreateGeometryItems();
            }
        }
        #endregion

        #region SLICECREATION for all methods

        private void DetermineCircleData(ref double AXMid, ref double AZMid, ref double ARad, bool AIsLeftRequested)
        {
            // Returns the circle for one side of the plane through the ref arguments; for types
            // not handled here the arguments keep their incoming values, which every caller sets
            // to 0.
            switch (_CalculationType)
            {
                case TCalculationTypeSet.csBishop:
                case TCalculationTypeSet.csFellenius:
                case TCalculationTypeSet.csBishopProb:
                    AXMid = _xMidActive;
                    AZMid = _zMidActive;
                    ARad = _Radius;
                    break;

//---------------------------- only for up lift -------------------
                case TCalculationTypeSet.csLift:
                case TCalculationTypeSet.csLiftSpencer:
                    // For lift, the left circle is the one whose centre has the smaller x,
                    // whichever of active and passive that is. Its radius runs from the centre
                    // down to _ztangent, so the circle touches the horizontal part. When both
                    // centres have equal x, both sides get the passive circle.
                    if (AIsLeftRequested)
                    {
                        if (_xMidActive < _xMidpassive)
                        {
                            AXMid = _xMidActive;
                            AZMid = _zMidActive;
                            ARad = _zMidActive - _ztangent;
                        }
                        else
                        {
                            AXMid = _xMidpassive;
                            AZMid = _zMidpassive;
                            ARad = _zMidpassive - _ztangent;
                        }
                    }
                    else
                    {
                        if (_xMidActive > _xMidpassive)
                        {
                            AXMid = _xMidActive;
                            AZMid = _zMidActive;
                            ARad = _zMidActive - _ztangent;
                        }
                        else
                        {
                            AXMid = _xMidpassive;
                            AZMid = _zMidpassive;
                            ARad = _zMidpassive - _ztangent;
                        }
                    }
                    break;
//---------------------------- end only up lift -------------------
            }
        }

        private void AddLastSlice()
        {
            Tslice slice;
            double xi = 0;
            double yi = 0;
            double ZTopLeft = 0;
            double ZBotLeft = 0;
            int Bi = 0;
            double lmX = 0;
            double lmY = 0;
            double lmR = 0;
            double ZTopSur;
            double ZBotSur;
            bool IsLeftRequested = false;
            IsLeftRequested = false;
            // The right end is cut with the right-hand circle; for the circle methods this is the
            // single active circle.
            DetermineCircleData(ref lmX, ref lmY, ref lmR, IsLeftRequested);
            slice = new Tslice();
            slice.xLeft = _xRight;
            ZTopSur = MStabDatafunctions.ZTopAtSurface(_xRight, _surfaceLine);
            slice.ZTopLeft  = ZTopSur;
            ZBotSur= MStabDatafunctions.ZBottomAtSurface(_xRight, _surfaceLine);
            // When the surface has a single height at _xRight, the edge has zero height. Otherwise
            // a vertical from the top down to the lower surface height is intersected with the
            // circle, stretched 0.0001 past each end so that a crossing exactly at an end still
            // counts.
            if (Math.Abs(ZBotSur - ZTopSur) < 0.001)
            {
                slice.ZBottomLeft = ZTopSur;
            } else
            {
                MStabDatafunctions.Intersect_Circle_line(lmX, lmY, lmR, _xRight, _xRight, slice.ZTopLeft + 0.0001, ZBotSur - 0.0001,
                ref Bi, ref xi, ref ZBotLeft, ref yi, ref ZTopLeft);
                // Bi is the number of crossings. The z of the first crossing (ZBotLeft) becomes
                // the bottom; with no crossing, the edge gets zero height at the top.
                if (Bi > 0)
                {
                    slice.ZBottomLeft = ZBotLeft;
                } else
                {
                    slice.ZBottomLeft = slice.ZTopLeft;
                }
            }
            AddSlices(slice);
        }

        private void AddFirstSlice()
        {
            double ZBotSur = 0;
            double lXi = 0;
            double lZi = 0;
            double llXi = 0;
            double lzBotSlice = 0;

            Tslice slice;
            int Bi = 0;
            double lmX = 0, lmY = 0, lmR = 0;
            bool IsLeftRequested = true;
            // Mirror of AddLastSlice at _xLeftSurface, using the left-hand circle; lZi receives
            // the z of the first crossing.
            DetermineCircleData(ref lmX, ref lmY, ref lmR, IsLeftRequested);
            slice = new Tslice();
            slice.xLeft = _xLeftSurface;
            slice.ZTopLeft = MStabDatafunctions.ZTopAtSurface(_xLeftSurface, _surfaceLine); //surface
            ZBotSur = MStabDatafunctions.ZBottomAtSurface(_xLeftSurface, _surfaceLine);
            if (Math.Abs(ZBotSur - slice.ZTopLeft) < 0.001)
            {
                slice.ZBottomLeft = slice.ZTopLeft;
            } else
            {
                MStabDatafunctions.Intersect_Circle_line(lmX, lmY, lmR, _xLeftSurface, _xLeftSurface, slice.ZTopLeft + 0.0001, ZBotSur - 0.0001,
                    ref Bi, ref lXi, ref lZi, ref llXi, ref lzBotSlice);
                if (Bi <= 0)
                {
                    slice.ZBottomLeft = slice.ZTopLeft;
                }
                else
                {
                    slice.ZBottomLeft = lZi;
                }
            }
            AddSlices(slice);
        }

        private double DetermineUpliftBottompoint(double Ax)
        {
            double Bzi;
            double Bsz;
            double Azb;
            double Az;
            double Axa;
            double Bax;
            double Baz;

            // Bax/Baz becomes whichever centre lies further right and Axa/Az the other, regardless
            // of which one is active.
            if (_xMidActive > _xMidpassive)
            {
                Bax = _xMidActive;
                Baz = _zMidActive;
                Axa = _xMidpassive;
                Az = _zMidpassive;
            }
            else
            {
                Bax = _xMidpassive;
                Baz = _zMidpassive;
                Axa = _xMidActive;
                Az = _zMidActive;
            }

            // For csLift the plane is the left circle left of its centre, the horizontal line at
            // _ztangent between the centres, and the right circle right of its centre. The radius
            // passed each time reaches from the centre down to _ztangent, so the three parts join.
            if (_CalculationType != TCalculationTypeSet.csLiftSpencer)
            {
                if (Ax < Axa)
                {
                    Azb = Az - _ztangent;
                    Bzi = MStabDatafunctions.ZAtXOnCircle(Ax, Axa, Az, Azb);
                }
                else if (Ax > Bax)
                {
                    Azb = Baz - _ztangent;
                    Bzi = MStabDatafunctions.ZAtXOnCircle(Ax, Bax, Baz, Azb);
                }
                else
                {
                    Bzi = _ztangent;
                }
            }
            else
            {
                // For csLiftSpencer only the active side keeps its circle. The passive side
                // becomes a straight line from the tangent level under the nearer centre up to the
                // surface top at the plane's end. Example: _xRight 30 with the surface at 5, right
                // centre x 20 and _ztangent -5 give z 0 at x 25.
                if (Ax < Axa)
                {
                    if (_LeftSideIsActive)
                    {
                        Azb = Az - _ztangent;
                        Bzi = MStabDatafunctions.ZAtXOnCircle(Ax, Axa, Az, Azb);
                    } else
                    {
                        Bsz = MStabDatafunctions.ZTopAtSurface(_xLeftSurface, _surfaceLine);
                        Bzi = MStabDatafunctions.LinInpolY(_xLeftSurface, Bsz, Axa, _ztangent, Ax);
                    }
                }
                else if (Ax > Bax)
                {
                    if (_LeftSideIsActive)
                    {
                        Bsz = MStabDatafunctions.ZTopAtSurface(_xRight, _surfaceLine);
                        Bzi = MStabDatafunctions.LinInpolY(_xRight, Bsz, Bax, _ztangent, Ax);
                    }
                    else
                    {
                        Azb = Baz - _ztangent;
                        Bzi = MStabDatafunctions.ZAtXOnCircle(Ax, Bax, Baz, Azb);
                    }
                }
                else
                {
                    Bzi = _ztangent;
                }
            }
            return Bzi;
        }

        /// <summary>
        /// Determine ZBottom point at Spencerslipplane.
        /// </summary>
        /// <param name="AXCoor">x-coordinate</param>
        /// <returns>zbottom</returns>
        private double DetermineSpencerBottomPoint(double AXCoor)
        {
            double Bzi;
            bool Boo;
            int i = 0;

            // -999.99 is returned when AXCoor lies outside every slip segment, for example left of
            // the first slip point.
            Bzi = -999.99;
            do
            {
                i++;
                // Segments are searched from the left and the first one whose x range contains
                // AXCoor is used, so at a shared slip point the segment ending there gives the
                // height. The range test expects x to increase along each segment.
                Boo = ((AXCoor >= _SlipPoints[i - 1].XCoor) && (AXCoor <= _SlipPoints[i].XCoor));
                if (Boo)
                {
                    Bzi = MStabDatafunctions.LinInpolY(_SlipPoints[i - 1].XCoor, _SlipPoints[i - 1].ZCoor,
                        _SlipPoints[i].XCoor, _SlipPoints[i].ZCoor, AXCoor);
                }
            } while (!(Boo || (i == _SlipPoints.GetUpperBound(0))));
            return Bzi;
        }

        private double DetermineZBottom(double AXCoor)
        {
            double Bzi = 0;
            // Gives the height of the slip plane at AXCoor for the current type; any other type
            // returns 0.
            switch (_CalculationType)
            {
                case TCalculationTypeSet.csBishop:
                case TCalculationTypeSet.csFellenius:
                case TCalculationTypeSet.csBishopProb:
                    // This passes _Radius as the radius, the same as used elsewhere for circles.
                    Bzi = MStabDatafunctions.ZAtXOnCircle(AXCoor, _xMidActive, _zMidActive, _Radius);
                    break;
                case TCalculationTypeSet.csLift:
                case TCalculationTypeSet.csLiftSpencer:
                    Bzi = DetermineUpliftBottompoint(AXCoor);
                    break;
                case TCalculationTypeSet.csSpencer:
                    Bzi = DetermineSpencerBottomPoint(AXCoor);
                    break;
                case TCalculationTypeSet.csHorizontalBalance:
                    // The horizontal balance plane is flat at _ztangent over its whole width.
                    Bzi = _ztangent;
                    break;
            }
            return Bzi;
        }
        #endregion

        #region Circle methods

        private void DetermineCircleIntersectionPointsWithLayers()
        {
            int i, j;
            bool boo;
            double x1, z1, x2, z2;
            int bi = 0;
            double ZTop = 0;
            double zBot = 0;
            double lmPx = 0;
            double lmPz = 0;

            i = 0;
            for (; i <= _Layers.Length - 1; i++)
            {
                // A layer is skipped when its bounding box lies wholly right of, left of or below
                // the circle.
                boo = Layers[i].MinX > _xMidActive + _Radius;
                if (!boo)
                {
                    boo = Layers[i].MaxX < _xMidActive - _Radius;
                }
                if (!boo)
                {
                    boo = Layers[i].MaxZ < _zMidActive - _Radius;
                }
                if (!boo)
                {
                    j = 1;
                    // Layer points are walked here as an open polyline, unlike
                    // DetermineLayerIntersectionPointsWithFreaticLine, which also checks the
                    // closing edge.
                    for (; j < Layers[i].NumberOfLayerPoints; j++)
                    {
                        x1 = Layers[i].Layerpoints[j - 1].XCoor;
                        z1 = Layers[i].Layerpoints[j - 1].ZCoor;
                        x2 = Layers[i].Layerpoints[j].XCoor;
                        z2 = Layers[i].Layerpoints[j].ZCoor;
                        MStabDatafunctions.Intersect_Circle_line(_xMidActive, _zMidActive, _Radius, x1, x2, z1, z2,
                            ref bi, ref ZTop, ref lmPx, ref lmPz, ref zBot);
                        // Only the x of each crossing is used: ZTop receives the first and lmPz
                        // the second, despite their names. NextSlice drops any crossing outside
                        // the plane's x range.
                        if (bi > 0)
                        {
                            NextSlice(ZTop);
                        }
                        if (bi > 1)
                        {
                            NextSlice(lmPz);
                        }
                    }
                }
            }
        }

        private void DetermineCircleIntersectionpointsWithWaterLines()
        {
            int i, j;
            double startX, nextX, startZ, nextZ;
            int bi = 0;
            double ZTop = 0;
            double zBot = 0;
            double lmPx = 0;
            double lmPz = 0;

            i = 0;
            // _WaterLines must be set, though it may be empty. Every vertex x of every water line
            // becomes a boundary, then every segment's crossings with the circle.
            for (; i <= _WaterLines.Length - 1; i++)
            {
                TWaterLineRecord line = WaterLines[i];
                j = 0;
                for (; j < line.Waterline.Length; j++)
                {
                    NextSlice(line.Waterline[j].XCoor);
                }

                j = 1;
                for (; j < line.Waterline.Length; j++)
                {
                    startX = line.Waterline[j - 1].XCoor;
                    startZ = line.Waterline[j - 1].ZCoor;
                    nextX = line.Waterline[j].XCoor;
                    nextZ = line.Waterline[j].ZCoor;
                    MStabDatafunctions.Intersect_Circle_line(_xMidActive, _zMidActive, _Radius, startX, nextX, startZ,
                        nextZ, ref bi, ref ZTop, ref lmPx, ref lmPz, ref zBot);
                    if (bi > 0)
                    {
                        NextSlice(ZTop);
                    }
                    if (bi > 1)
                    {
                        NextSlice(lmPz);
                    }
                }
            }
        }

        private void DetermineCircleIntersectionpointsWithFreaticLine()
        {
            int i;
            double x1, x2, z1, z2;
            int bi = 0;
            double ZTop = 0;
            double zBot = 0;
            double lmPx = 0;
            double lmPz = 0;

            // A missing freatic line adds nothing. Otherwise the freatic line is handled like a
            // water line: all its vertex x values, then its crossings with the circle.
            if (_freaticLine != null)
            {
                i = 0;
                for (; i <= _freaticLine.Length - 1; i++)
                {
                    NextSlice(_freaticLine[i].XCoor);
                }
                i = 1;
                for (; i <= _freaticLine.Length - 1; i++)
                {
                    x1 = _freaticLine[i - 1].XCoor;
                    z1 = _freaticLine[i - 1].ZCoor;
                    x2 = _freaticLine[i].XCoor;
                    z2 = _freaticLine[i].ZCoor;
                    MStabDatafunctions.Intersect_Circle_line(_xMidActive, _zMidActive, _Radius, x1, x2, z1, z2,
                        ref bi, ref ZTop, ref lmPx, ref lmPz, ref zBot);
                    if (bi > 0)
                    {
                        NextSlice(ZTop);
                    }
                    if (bi > 1)
                    {
                        NextSlice(lmPz);
                    }
                }
            }
        }
        #endregion

        #region Uplift methods

        /// <summary>
        /// For all layers, intersections with the left and right circle and with the
        /// horizontal tangent line between the circle centres are plane points.
        /// </summary>
        private void DetermineUpliftIntersectionPointsWithLayers()
        {
            int i, j;
            bool boo;
            double x1;
            double z1;
            double x2;
            double z2;
            int bi = 0;
            double xFirst = 0;
            double zFirst = 0;
            double xSecond = 0;
            double zSecond = 0;
            double lmPx = 0;
            double lmPz = 0;
            double lpMx = 0;
            double lpMz = 0;
            double lmR = 0;
            double lpR = 0;
            double cgxVeri1 = 0;
            double cgxVeri2 = 0;
            bool IsLeftRequested = false;

            // Both circles are looked up once: the lmP values and lmR hold the left circle, the
            // lpM values and lpR the right one.
            IsLeftRequested = true;
            DetermineCircleData(ref lmPx, ref lmPz, ref lmR, IsLeftRequested);
            IsLeftRequested = false;
            DetermineCircleData(ref lpMx, ref lpMz, ref lpR, IsLeftRequested);

            i = 0;
            for (; i <= _Layers.Length - 1; i++)
            {
                // Layers wholly right of the right circle, wholly left of the left circle, or
                // wholly below the tangent level are skipped.
                boo = Layers[i].MinX > lpMx + lpR;
                if (!boo)
                {
                    boo = Layers[i].MaxX < lmPx - lmR;
                }
                if (!boo)
                {
                    boo = Layers[i].MaxZ < _ztangent; //shear under circle ev circles deal with
                }
                if (!boo)
                {
                    j = 1;
                    for (; j < Layers[i].NumberOfLayerPoints; j++)
                    {
                        x1 = Layers[i].Layerpoints[j - 1].XCoor;
                        z1 = Layers[i].Layerpoints[j - 1].ZCoor;
                        x2 = Layers[i].Layerpoints[j].XCoor;
                        z2 = Layers[i].Layerpoints[j].ZCoor;
                        MStabDatafunctions.Intersect_Circle_line(lmPx, lmPz, lmR, x1, x2, z1, z2,
                            ref bi, ref xFirst, ref zFirst, ref xSecond, ref zSecond);
                        // Crossings count only on the outer part of each circle, left of the left
                        // centre and right of the right centre. Between the centres the plane is
                        // the horizontal line, and its crossing comes from IntersectLines below.
                        if ((bi > 0) && (xFirst < lmPx))
                        {
                            NextSlice(xFirst);
                        }
                        if ((bi > 1) && (xSecond < lmPx))
                        {
                            NextSlice(xSecond);
                        }

                        if (MStabDatafunctions.IntersectLines(x1, z1, x2, z2, lmPx, _ztangent, lpMx, _ztangent,
                            ref cgxVeri1, ref cgxVeri2))
                        {
                            NextSlice(cgxVeri1);
                        }

                        MStabDatafunctions.Intersect_Circle_line(lpMx, lpMz, lpR, x1, x2, z1, z2,
                            ref bi, ref xFirst, ref zFirst, ref xSecond, ref zSecond);
                        if ((bi > 0) && (xFirst > lpMx))
                        {
                            NextSlice(xFirst);
                        }
                        if ((bi > 1) && (xSecond > lpMx))
                        {
                            NextSlice(xSecond);
                        }
                    }
                }
            }
        }


        private void DetermineUpliftIntersectionPointsWithPiezolines()
        {
            int i;
            int j;
            double X1;
            double Z1;
            double X2;
            double Z2;
            int bi = 0;
            double xFirst = 0;
            double zFirst = 0;
            double xSecond = 0;
            double zSecond = 0;
            double lmPx = 0;
            double lmPz = 0;
            double lpMx = 0;
            double lpMz = 0;
            double lmR = 0;
            double lpR = 0;
            double lXinvers = 0, lzinvers = 0;
            bool IsLeftRequested = false;

            IsLeftRequested = true;
            DetermineCircleData(ref lmPx, ref lmPz, ref lmR, IsLeftRequested);
            IsLeftRequested = false;
            DetermineCircleData(ref lpMx, ref lpMz, ref lpR, IsLeftRequested);

            // PLLines must be set; each head line is scanned segment by segment against the three
            // parts of the lift plane.
            i = PLLines.GetLowerBound(0);
            for (; i <= PLLines.GetUpperBound(0); i++)
            {
                TPoints[] line = PLLines[i];
                j = 1;
                for (; j < line.Length; j++)
                {
                    X1 = line[j - 1].XCoor;
                    Z1 = line[j - 1].ZCoor;
                    X2 = line[j].XCoor;
                    Z2 = line[j].ZCoor;
                    // Each part is tried only when the segment's x range can reach it. X1 is
                    // compared with the part's upper x limit and X2 with its lower limit, which
                    // fits segments running in increasing x.
                    if ((X1 < lmPx) && (X2 > lmPx - lmR))
                    {
                        MStabDatafunctions.Intersect_Circle_line(lmPx, lmPz, lmR, X1, X2, Z1, Z2,
                            ref bi, ref xFirst, ref zFirst, ref xSecond, ref zSecond);
                        if ((bi > 0) && (xFirst < lmPx))
                        {
                            NextSlice(xFirst);
                        }
                        if ((bi > 1) && (xSecond < lmPx))
                        {
                            NextSlice(xSecond);
                        }
                    }
                    // Crossing with the horizontal part at _ztangent between the two centres;
                    // lXinvers is its x.
                    if ((X1 < lpMx) && (X2 > lmPx) && (MStabDatafunctions.IntersectLines(X1, Z1, X2, Z2, lmPx,
                         _ztangent, lpMx, _ztangent, ref lXinvers, ref lzinvers)))
                    {
                        NextSlice(lXinvers);
                    }
                    if ((X1 < lpMx + lpR) && (X2 > lpMx))
                    {
                        MStabDatafunctions.Intersect_Circle_line(lpMx, lpMz, lpR, X1, X2, Z1, Z2,
                            ref bi, ref xFirst, ref zFirst, ref xSecond, ref zSecond);
                        if ((bi > 0) && (xFirst > lpMx))
                        {
                            NextSlice(xFirst);
                        }
                        if ((bi > 1) && (xSecond > lpMx))
                        {
                            NextSlice(xSecond);
                        }
                    }
                }
            }
        }
        #endregion

        #region Spencerroutines

        private void DetermineSpencerIntersectionPointsWithLayers()
        {
            int ai;
            int i, j;
            bool boo;
            double X1;
            double Z1;
            double X2;
            double Z2;
            double cgzi = 0;
            double cgxi = 0;
            int cgNSlipPoints;

            // Every layer segment is intersected with every slip segment, so the work grows with
            // the product of their counts.
            cgNSlipPoints = _SlipPoints.Length;
            i = 0;
            for (; i <= _Layers.Length - 1; i++)
            {
                // Layers wholly outside the range from _xLeftSurface to _xRight, or wholly below
                // the lowest slip point, are skipped.
                boo = Layers[i].MinX > _xRight;
                if (!boo)
                {
                    boo = Layers[i].MaxX < _xLeftSurface;
                }
                if (!boo)
                {
                    boo = Layers[i].MaxZ < _LowestZ;
                }
                if (!boo)
                {
                    j = 1;
                    for (; j < Layers[i].NumberOfLayerPoints; j++)
                    {
                        X1 = Layers[i].Layerpoints[j - 1].XCoor;
                        Z1 = Layers[i].Layerpoints[j - 1].ZCoor;
                        X2 = Layers[i].Layerpoints[j].XCoor;
                        Z2 = Layers[i].Layerpoints[j].ZCoor;
                        ai = 1;
                        for (; ai < cgNSlipPoints; ai++)
                        {
                            double lxs = _SlipPoints[ai - 1].XCoor;
                            double lzs = _SlipPoints[ai - 1].ZCoor;
                            double lxe = _SlipPoints[ai].XCoor;
                            double lze = _SlipPoints[ai].ZCoor;
                            if (MStabDatafunctions.IntersectLines(X1, Z1, X2, Z2, lxs,lzs, lxe, lze, ref cgzi, ref cgxi))
                            {
                                // cgzi receives the x of the crossing (the first ref output), as
                                // in the other IntersectLines callers.
                                NextSlice(cgzi);
                            }
                        }
                    }
                }
            }
        }

        private void DetermineHorizontalBalanceIntersectionPointsWithLayers()
        {
            int i, j;
            bool boo;
            double X1;
            double Z1;
            double X2;
            double Z2;
            double cgzi = 0;
            double cgxi = 0;
            double cgXm ;
            double cgZm ;
            double cgXe ;
            double cgZe ;

            i = 0;
            for (; i <= _Layers.Length - 1; i++)
            {
                boo = Layers[i].MinX > _xRight;
                if (!boo)
                {
                    boo = Layers[i].MaxX < _xLeftSurface;
                }
                if (!boo)
                {
                    boo = Layers[i].MaxZ < _LowestZ;
                }
                if (!boo)
                {
                    // The plane is the horizontal line at _ztangent from _xLeftSurface to _xRight;
                    // each layer segment is intersected with it.
                    cgXm = _xLeftSurface;
                    cgZm = _ztangent;
                    cgXe = _xRight;
                    cgZe = _ztangent;
                    j = 1;
                    for (; j < Layers[i].NumberOfLayerPoints; j++)
                    {
                        X1 = Layers[i].Layerpoints[j - 1].XCoor;
                        Z1 = Layers[i].Layerpoints[j - 1].ZCoor;
                        X2 = Layers[i].Layerpoints[j].XCoor;
                        Z2 = Layers[i].Layerpoints[j].ZCoor;
                        if (MStabDatafunctions.IntersectLines(X1, Z1, X2, Z2, cgXm, cgZm, 
                            cgXe, cgZe, ref cgzi, ref cgxi))
                        {
                            NextSlice(cgzi);
                        }
                    }
                }
            }
        }

        private void DetermineSpencerIntersectionpointsWithFreaticLine()
        {
            int i;
            int j;
            double startX;
            double nextX;
            double startZ;
            double nextZ;
            double cgzi = 0;
            double cgxi = 0;
            int cgNSlipPoints;
            double lxs;
            double lzs;
            double lxe;
            double lze;
            TPoints[] line;
            cgNSlipPoints = _SlipPoints.Length;
            // A missing freatic line adds nothing. Otherwise every vertex x becomes a boundary,
            // then each freatic segment is crossed with each slip segment.
            if (_freaticLine != null)
            {
                line = _freaticLine;
                i = 0;
                for (; i <= line.Length - 1; i++)
                {
                    NextSlice(line[i].XCoor);
                }

                i = 1;
                for (; i <= line.Length - 1; i++)
                {
                    startX = line[i - 1].XCoor;
                    startZ = line[i - 1].ZCoor;
                    nextX = line[i].XCoor;
                    nextZ = line[i].ZCoor;
                    j = 1;
                    for (; j < cgNSlipPoints; j++)
                    {
                        lxs = _SlipPoints[j - 1].XCoor;
                        lzs = _SlipPoints[j - 1].ZCoor;
                        lxe = _SlipPoints[j].XCoor;
                        lze = _SlipPoints[j].ZCoor;
                        if (MStabDatafunctions.IntersectLines(startX, startZ, nextX, nextZ, lxs, lzs, lxe, lze,
                            ref cgzi, ref cgxi))
                        {
                            NextSlice(cgzi);
                        }
                    }
                }
            }
        }

        private void DetermineSpencerIntersectionpointsWithWaterLines()
        {
            int i;
            int j;
            int k;
            double X1;
            double X2;
            double Z1;
            double Z2;
            double cgzi = 0;
            double cgxi = 0;
            TWaterLineRecord line;
            int cgNSlipPoints;
            double lxs;
            double lzs;
            double lxe;
            double lze;
            cgNSlipPoints = _SlipPoints.Length;
            // _WaterLines must be set. Each water line contributes its vertex x values and its
            // crossings with every slip segment.
            i = 0;
            for (; i <= _WaterLines.Length - 1; i++)
            {
                line = WaterLines[i];
                j = 0;
                for (; j < line.Waterline.Length; j++)
                {
                    NextSlice(line.Waterline[j].XCoor);
                }

                j = 1;
                for (; j < line.Waterline.Length; j++)
                {
                    X1 = line.Waterline[j - 1].XCoor;
                    Z1 = line.Waterline[j - 1].ZCoor;
                    X2 = line.Waterline[j].XCoor;
                    Z2 = line.Waterline[j].ZCoor;
                    k = 1;
                    for (; k < cgNSlipPoints; k++)
                    {
                        lxs = _SlipPoints[k - 1].XCoor;
                        lzs = _SlipPoints[k - 1].ZCoor;
                        lxe = _SlipPoints[k].XCoor;
                        lze = _SlipPoints[k].ZCoor;
                        if (MStabDatafunctions.IntersectLines(X1, Z1, X2, Z2, lxs, lzs, lxe, lze,
                            ref cgzi, ref cgxi))
                        {
                            NextSlice(cgzi);
                        }
                    }
                }
            }
        }

        private void DetermineSpencerIntersectionpointsWithHeadLines()
        {
            int i, j, ai;
            double X1;
            double X2;
            double Z1;
            double Z2;
            double cgzi = 0;
            double cgxi = 0;
            TPoints[] Line;
            int cgNSlipPoints = _SlipPoints.Length;

            // PLLines must be set. Each head line contributes its vertex x values and its
            // crossings with every slip segment.
            i = PLLines.GetLowerBound(0);
            for (; i <= PLLines.GetUpperBound(0); i++)
            {
                Line = PLLines[i];
                j = 0;
                for (; j < Line.Length; j++)
                {
                    NextSlice(Line[j].XCoor);
                }

                j = 1;
                for (; j < Line.Length; j++)
                {
                    X1 = Line[j - 1].XCoor;
                    Z1 = Line[j - 1].ZCoor;
                    X2 = Line[j].XCoor;
                    Z2 = Line[j].ZCoor;
                    ai = 1;
                    for (; ai < cgNSlipPoints; ai++)
                    {
                        double lxs = _SlipPoints[ai - 1].XCoor;
                        double lzs = _SlipPoints[ai - 1].ZCoor;
                        double lxe = _SlipPoints[ai].XCoor;
                        double lze = _SlipPoints[ai].ZCoor;
                        if (MStabDatafunctions.IntersectLines(X1, Z1, X2, Z2, lxs, lzs, lxe, lze, ref cgzi, ref cgxi))
                        {
                            NextSlice(cgzi);
                        }
                    }
                }
            }
        }
        #endregion

        #region General methods

        private void DetermineLayerIntersectionPointsWithFreaticLine()
        {
            int j;
            double x1;
            double z1;
            double x2;
            double z2;
            double cgzi = 0;
            double cgxi = 0;

            // Adds a slice boundary at each x where the freatic line crosses a layer boundary; all
            // four division routines call this, independent of the plane shape.
            for (int layerIndex = 0; layerIndex < _Layers.Length; layerIndex++)
            {
                bool boo = Layers[layerIndex].MinX > _xRight;
                if (!boo)
                {
                    boo = Layers[layerIndex].MaxX < _xLeftSurface;
                }

                if (!boo)
                {
                    boo = Layers[layerIndex].MaxZ < _LowestZ;
                }
                if (!boo)
                {
                    // j runs up to NumberOfLayerPoints, and on the last pass the final point is
                    // paired with point 0, so the layer is treated as a closed polygon.
                    for (j = 1; j <= Layers[layerIndex].NumberOfLayerPoints; j++)
                    {
                        x1 = Layers[layerIndex].Layerpoints[j - 1].XCoor;
                        z1 = Layers[layerIndex].Layerpoints[j - 1].ZCoor;
                        if (j == Layers[layerIndex].NumberOfLayerPoints)
                        {
                            x2 = Layers[layerIndex].Layerpoints[0].XCoor;
                            z2 = Layers[layerIndex].Layerpoints[0].ZCoor;
                        }
                        else
                        {
                            x2 = Layers[layerIndex].Layerpoints[j].XCoor;
                            z2 = Layers[layerIndex].Layerpoints[j].ZCoor;
                        }
                        if (_freaticLine != null)
                        {
                            for (int pointIndex = 1; pointIndex < FreaticLine.Length; pointIndex++)
                            {
                                double startX = FreaticLine[pointIndex - 1].XCoor;
                                double startZ = FreaticLine[pointIndex - 1].ZCoor;
                                double nextX = FreaticLine[pointIndex].XCoor;
                                double nextZ = FreaticLine[pointIndex].ZCoor;
                                if (MStabDatafunctions.IntersectLines(x1, z1, x2, z2, startX, startZ, nextX, nextZ,
                                    ref cgzi, ref cgxi))
                                {
                                    NextSlice(cgzi);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Routines for the different methods

        private bool SliceDivisionLift()
        {
            // The two end slices must come first, because NextSlice searches between them and
            // needs at least two slices.
            AddFirstSlice();

            AddLastSlice();


            // Both circle centres become boundaries. Each circle's lowest point lies under its
            // centre at _ztangent, so the joins between circle and horizontal part fall on slice
            // edges.
            NextSlice(_xMidActive);
            NextSlice(_xMidpassive);
            int i = 0;
            for (; i < GeometryPoints.Length; i++)
            {
                // Geometry points count only inside the plane's x range and above _ztangent; the
                // lift plane nowhere drops below _ztangent.
                if ((GeometryPoints[i].XCoor > _xLeftSurface) && (GeometryPoints[i].XCoor < _xRight) &&
                    (GeometryPoints[i].ZCoor > _ztangent))
                {
                    NextSlice(GeometryPoints[i].XCoor);
                }
            }

            double temPz;
            double temPx;

            // Freatic line vertices pass the same x range and height filter as the geometry
            // points.
            if (FreaticLine != null)
            {
                int lmNPolygon = _freaticLine.Length;
                i = 0;
                for (; i < lmNPolygon; i++)
                {
                    temPx = FreaticLine[i].XCoor;
                    temPz = FreaticLine[i].ZCoor;
                    if ((temPx > _xLeftSurface) && (temPx < _xRight) && (temPz > _ztangent))
                    {
                        NextSlice(temPx);
                    }
                }
            }

            DetermineUpliftIntersectionPointsWithLayers();


            DetermineLayerIntersectionPointsWithFreaticLine();

            DetermineUpliftIntersectionPointsWithPiezolines();


            i = 0;
            for (; i < PLLinePoints.Count; i++)
            {
                NextSlice(PLLinePoints[i].XCoor);
            }

            // Sort, split wide gaps, then sort again, because the split slices were appended at
            // the end.
            Slices.Sort();

            DivideLargeSlicesInSmaller();

            Slices.Sort();

            FillRightSide();

            // Drops the closing slice at _xRight, which has no right edge.
            Slices.RemoveAt(_nSlices - 1);
            _nSlices--;


            // all slice items are initialized so now do the calculations
            int Last = _nSlices;
            // Walks backwards so that RemoveASlice does not shift slices that are still to be
            // visited. The loop runs down to 0, so every slice is checked here.
            for (i = Last - 1; i >= 0; i--)
            {
                // addCalculatedProperties runs before IsSliceInSoil reads the slice's mid heights.
                Slices[i].addCalculatedProperties();
                if (!IsSliceInSoil(Slices[i]))
                {
                    RemoveASlice(i);
                }
            }

            // The result is true only when each slice's right edge meets the next slice's left
            // edge within 0.001 and at least one slice is left. Removing a slice in the middle
            // leaves a gap: for [0,2], [2,4], [4,6] with the middle one removed, 2 is compared
            // with 4 and the check fails.
            bool GoodContour = true;
            i = 0;
            for (; i <= _nSlices - 2; i++)
            {
                GoodContour = GoodContour && (Math.Abs(Slices[i].xRight - Slices[i + 1].xLeft) < 0.001);
            }
            GoodContour = GoodContour && (_nSlices > 0);
            return GoodContour;
        }


        private bool SliceDivisionSpencer()
        {
            bool GoodContour;
            int Last;
            double zBottom;
            string er = "";

            Last = _SlipPoints.Length;
            int i;
            bool boo = true;
            // Inner slip points must lie strictly below the surface's lower height at their x; the
            // two end points are not checked. Any failure leaves Slices untouched and the routine
            // returns false.
            for (i = 1; i <= Last - 2; i++)
            {
                zBottom = MStabDatafunctions.ZBottomAtSurface(_SlipPoints[i].XCoor, _surfaceLine);
                boo = boo && (zBottom > _SlipPoints[i].ZCoor);
            }
            GoodContour = boo;
            if (!GoodContour)
            {
                er = er + "Points of Spencer plane above geometry.@";
            }

            if (GoodContour)
            {
                AddFirstSpencerSlice();

                // Last is the slip point count, so the closing slice uses the final slip segment.
                AddLastSpencerSlice(Last);

                i = 1;
                for (; i <= Last - 2; i++)
                {
                    // Each inner slip point is a kink in the plane and so becomes a slice
                    // boundary.
                    NextSlice(_SlipPoints[i].XCoor);
                }
                i = 0;
                for (; i < GeometryPoints.Length; i++)
                {
                    // A geometry point counts only when it lies above the plane at its x. A point
                    // outside the slip range gets -999.99 from DetermineSpencerBottomPoint, so
                    // only the x test can reject it.
                    zBottom = DetermineZBottom(GeometryPoints[i].XCoor);
                    if ((GeometryPoints[i].XCoor > _xLeftSurface) && (GeometryPoints[i].XCoor < _xRight)
                        && (GeometryPoints[i].ZCoor > zBottom))
                    {
                        NextSlice(GeometryPoints[i].XCoor);
                    }
                }

                DetermineSpencerIntersectionPointsWithLayers();

                DetermineSpencerIntersectionpointsWithFreaticLine();


                DetermineSpencerIntersectionpointsWithWaterLines();


                DetermineSpencerIntersectionpointsWithHeadLines();

                DetermineLayerIntersectionPointsWithFreaticLine();

                Slices.Sort();

                DivideLargeSlicesInSmaller();

                Slices.Sort();

                FillRightSide();


                // Unlike the lift and horizontal balance routines, no slices are pruned here; the
                // result reflects only the slip point check.
                Slices.RemoveAt(_nSlices - 1);
                _nSlices--;
            }
            return GoodContour;
        }


        private void SliceDivisionCircle()
        {
            // Same order as the lift routine: the two end slices first so that NextSlice has
            // bounds to search between.
            AddFirstSlice();

            AddLastSlice();


            int i = 0;
            for (; i < _geometryPoints.Length; i++)
            {
                // A geometry point counts when it lies inside the plane's x range and within the
                // radius plus 0.001 of the centre, that is inside or on the circle.
                if ((_geometryPoints[i].XCoor > _xLeftSurface) && (_geometryPoints[i].XCoor < _xRight)
                    && MStabDatafunctions.Distance2D(_geometryPoints[i].XCoor, _geometryPoints[i].ZCoor, 
                    _xMidActive, _zMidActive) <= _Radius + 0.001)
                {
                    NextSlice(_geometryPoints[i].XCoor);
                }
            }

            DetermineCircleIntersectionPointsWithLayers();
            DetermineCircleIntersectionpointsWithFreaticLine();
            DetermineLayerIntersectionPointsWithFreaticLine();
            DetermineCircleIntersectionpointsWithWaterLines();
            i = 0;
            for (; i < PLLinePoints.Count; i++)
            {
                NextSlice(PLLinePoints[i].XCoor);
            }

            // Sort, split wide gaps, then sort again, because the split slices were appended at
            // the end.
            Slices.Sort();

            DivideLargeSlicesInSmaller();

            Slices.Sort();

            FillRightSide();


            // Drops the closing slice; circle methods do no in-soil pruning and return nothing.
            Slices.RemoveAt(_nSlices - 1);
            _nSlices--;
        }

        private bool IsSliceInSoil(Tslice ASlice)
        {
            bool Boo;
            // X is the height halfway up the slice at its middle, and XMED is the middle x. The
            // slice counts as in soil when that height lies below the surface's lower height at
            // XMED. Example: mid bottom 2, mid top 6 and surface at 5 give 4 < 5, so the slice is
            // kept.
            double X = (ASlice.ZBottomMid + ASlice.ZTopMid) / 2;
            double XMED = (ASlice.xRight + ASlice.xLeft) / 2;
            double D = MStabDatafunctions.ZBottomAtSurface(XMED, _surfaceLine);
            Boo = X < D;
            return Boo;
        }

        /// <summary>
        /// Only addsslices between left and right
        /// </summary>
        /// <returns>true when the slices form a connected contour</returns>
        private bool SliceDevisionHorizontalBalanceCalculation()
        {
            bool GoodContour = true;
            Tslice slice;
            int j, Last;
            
            // The two end slices run from the surface's lower height down to _ztangent; boundaries
            // come only from geometry points and layer crossings, with no circle or slip line
            // crossings.
            slice = new Tslice();
            slice.xLeft = _xLeftSurface;
            slice.ZTopLeft = MStabDatafunctions.ZBottomAtSurface(_xLeftSurface, _surfaceLine);
            slice.ZBottomLeft = _ztangent;
            AddSlices(slice);
            slice = new Tslice();
            slice.xLeft = _xRight;
            slice.ZTopLeft = MStabDatafunctions.ZBottomAtSurface(_xRight, _surfaceLine);
            slice.ZBottomLeft = _ztangent;
            AddSlices(slice);

            j = 0;
            for (; j < GeometryPoints.Length; j++)
            {
                // Geometry points count only inside the plane's x range and above _ztangent, the
                // level of the whole plane.
                if ((GeometryPoints[j].XCoor > _xLeftSurface) && (GeometryPoints[j].XCoor < _xRight)
                    && (GeometryPoints[j].ZCoor > _ztangent))
                {
                    NextSlice(GeometryPoints[j].XCoor);
                }
            }

            DetermineHorizontalBalanceIntersectionPointsWithLayers();

            DetermineLayerIntersectionPointsWithFreaticLine();

            Slices.Sort();

            DivideLargeSlicesInSmaller();

            Slices.Sort();

            FillRightSide();


            Slices.RemoveAt(_nSlices - 1);
            _nSlices--;

            // all slice items are initialized so now do the calculations
            Last = _nSlices;
            // Walks backwards so that RemoveASlice does not shift slices still to be visited;
            // addCalculatedProperties runs before IsSliceInSoil reads the mid heights.
            for (j = Last - 1; j >= 0; j--)
            {
                Slices[j].addCalculatedProperties();
                if (!IsSliceInSoil(Slices[j]))
                {
                    RemoveASlice(j);
                }
            }

            // Same contiguity test as the lift routine: neighbouring edges must meet within 0.001
            // and at least one slice must remain.
            j = 0;
            for (; j <= _nSlices - 2; j++)
            {
                GoodContour = GoodContour && (Math.Abs(Slices[j].xRight - Slices[j + 1].xLeft) < 0.001);
            }
            GoodContour = GoodContour && (_nSlices > 0);
            return GoodContour;
        }

        /// <summary>
        /// Determine the lowest Z value of the slip plane
        /// </summary>
        /// <returns>Z of lowest slip plane</returns>
        private double DetermineLowestSlidePlaneZ()
        {
            double result = 0;
            // Circle: the bottom of the circle at _zMidActive - _Radius, so a centre at 10 with
            // radius 15 gives -5. Lift and horizontal balance: _ztangent. Spencer: the smallest
            // slip point z, which needs at least one slip point. Other types: 0.
            switch (_CalculationType)
            {
                case TCalculationTypeSet.csBishop:
                case TCalculationTypeSet.csFellenius:
                case TCalculationTypeSet.csBishopProb:
                    result = _zMidActive - _Radius;
                    break;
                case TCalculationTypeSet.csLift:
                case TCalculationTypeSet.csLiftSpencer:
                    result = _ztangent;
                    break;
                case TCalculationTypeSet.csSpencer:

                    result = _SlipPoints[0].ZCoor;
                    for (int ps = _SlipPoints.GetLowerBound(0);
                         ps <= _SlipPoints.GetUpperBound(0); ps++)
                    {
                        result = Math.Min(result, _SlipPoints[ps].ZCoor);
                    }
                    break;
                case TCalculationTypeSet.csHorizontalBalance:
                    result = _ztangent;
                    break;
            }
            return result;
        }
        #endregion
    }
}
