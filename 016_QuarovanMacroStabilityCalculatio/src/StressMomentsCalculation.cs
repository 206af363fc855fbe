using System;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;
using Quarovan.SoilStress.Calculation;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.Calculation
{
    using MacroStability.Data;

    /// <summary>
    /// Calculates the moments acting on a sliding circle.
    /// </summary>
    public class StressMomentsCalculation
    {
        private readonly List<LineLoad> lineLoads = new List<LineLoad>();
        private readonly List<UniformLoad> uniformLoads = new List<UniformLoad>();
        private readonly List<TreeOnSlope> treeOnSlopes = new List<TreeOnSlope>();
        private ReinforcementsModel reinforcementsModel;
        private GeometryPointString surfaceLine;
        private GeometryPointString phreaticLine;
        private double unitWeightWater;
        private Earthquake earthquake;

        /// <summary>
        /// Initializes a new instance of the <see cref="StressMomentsCalculation"/> class.
        /// </summary>
        /// <param name="stressMomentsModel">The input <see cref="MacroStability.Data.StressMomentsModel"/> </param>
        /// <param name="stressCalcuation">The stress calculation.</param>
        public StressMomentsCalculation(StressMomentsModel    stressMomentsModel,
                                                            StressCalculation stressCalcuation)
        {
            surfaceLine   = stressMomentsModel.SurfaceLine;
            phreaticLine  = stressMomentsModel.PhreaticLine;
            unitWeightWater = stressMomentsModel.UnitWeightWater;
            reinforcementsModel = new ReinforcementsModel(stressCalcuation);
            reinforcementsModel.Geotextiles.AddRange(stressMomentsModel.Geotextiles);
            reinforcementsModel.Nails.AddRange(stressMomentsModel.Nails);
            lineLoads.AddRange(stressMomentsModel.LineLoads);
            uniformLoads.AddRange(stressMomentsModel.UniformLoads);
            treeOnSlopes.AddRange(stressMomentsModel.TreeOnSlopes);
            earthquake = stressMomentsModel.Earthquake;
        }

        /// <summary>
        /// Gets the soil moment of the slices around the circle centre.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="circle">The circle.</param>
        /// <param name="firstSlice">The first slice.</param>
        /// <param name="lastSlice">The last slice.</param>
        public double GetSoilMoment(SlidingCurve slidingCurve, Circle circle, 
            int firstSlice, int lastSlice)
        {
            double result = 0;
            // lastSlice is exclusive. A slice right of the centre (positive arm) adds a negative
            // moment, so the sign follows that convention.
            for (int i = firstSlice; i < lastSlice; i++)
            {
                double momentArm = slidingCurve.Slices[i].XCenter - circle.Xcentre;
                result = result - momentArm*slidingCurve.Slices[i].Weight;
            }

            return result;
        }

        /// <summary>
        /// Gets the earthquake moment.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="circle">The circle.</param>
        /// <param name="firstSlice">The first slice.</param>
        /// <param name="lastSlice">The last slice.</param>
        /// <param name="isBishop">Flag to indicate if  Bishop method is used.</param>
        /// <param name="totalDrivingMomentWithoutEarthquake">The total driving moment.</param>
        /// <param name="waterMoment">The water moment.</param>
        public double GetEarthquakeMoment(SlidingCurve slidingCurve, Circle circle,
                                                  double waterMoment,
                                                  double totalDrivingMomentWithoutEarthquake,
                                                  int firstSlice, int lastSlice, bool isBishop)
        {
            double verticalEarthquakeMoment = GetVerticalEarthquakeMoment(slidingCurve, circle.Xcentre, firstSlice, lastSlice);
            double freeWaterEarthquakeMoment = GetFreeWaterEarthquakeMoment(waterMoment);
            var horizontalEarthquakeMoment = GetHorizontalEarthquakeMoment(slidingCurve, circle, 
                totalDrivingMomentWithoutEarthquake, firstSlice, lastSlice, 
                verticalEarthquakeMoment, freeWaterEarthquakeMoment);
            // The horizontal part needs the other two parts first, because its sign follows the
            // driving moment once they are added in.
            return verticalEarthquakeMoment + freeWaterEarthquakeMoment + horizontalEarthquakeMoment;
        }

        public double GetHorizontalEarthquakeMoment(SlidingCurve slidingCurve,
                                                            Circle circle,
                                                            double totalDrivingMomentWithoutEarthquake,
                                                            int firstSlice, int lastSlice,
                                                            double verticalEarthquakeMoment,
                                                            double freeWaterEarthquakeMoment)
        {
            var totalDrivingForWithEarthquakeSoilLoadExcludingHorizontalEarthquakeForce = totalDrivingMomentWithoutEarthquake +
                                                                                         verticalEarthquakeMoment +
                                                                                         freeWaterEarthquakeMoment;
            double horizontalEarthquakeMoment = 0;
            // No horizontal quake factor (<= 1e-9) means the horizontal moment is 0.
            if (earthquake.HorizontalQuakeFactor > 1e-9)
            {
                horizontalEarthquakeMoment = GetHorizontalEarthquakeMoment(slidingCurve, 
                    circle.Zcentre, totalDrivingForWithEarthquakeSoilLoadExcludingHorizontalEarthquakeForce, 
                    firstSlice, lastSlice);
            }
            return horizontalEarthquakeMoment;
        }

        /// <summary>
        /// Gets the horizontal earthquake moment around the circle centre, acting along the direction of the total driving moment. 
        /// Earthquake moment is given by the slice weight multiplied by the horizontal quake factor.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="circleZCentre">The circle z center.</param>
        /// <param name="totalDrivingMoment">The total driving moment.</param>
        /// <param name="firstSlice">The first slice.</param>
        /// <param name="lastSlice">The last slice.</param>        
        private double GetHorizontalEarthquakeMoment(SlidingCurve slidingCurve, 
            double circleZCentre, double totalDrivingMoment, 
            int firstSlice, int lastSlice)
        {
            double arm = 0;
            if (Math.Abs(earthquake.HorizontalQuakeFactor) > 1e-9)
            {
                for (int i = firstSlice; i < lastSlice; i++)
                {
                    // Slices whose CenterOfGravity gives a NaN arm are skipped rather than
                    // spoiling the total.
                    double momentArm = circleZCentre - slidingCurve.Slices[i].CenterOfGravity;
                    if (!double.IsNaN(momentArm))
                    {
                        arm -= momentArm * earthquake.HorizontalQuakeFactor *
                               slidingCurve.Slices[i].Weight;
                    }
                }
            }
            //multiply for the sign of the total driving moment, computed without earthquake.
            arm = Math.Sign(totalDrivingMoment)*Math.Abs(arm);

            return arm;
        }

        /// <summary>
        /// Gets the vertical earthquake moment around the circle centre, given by the vertical soil quake stress
        /// of each slice multiplied by its width and its arm.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="circleXCentre">The circle x center.</param> 
        /// <param name="firstSlice">The first slice.</param>
        /// <param name="lastSlice">The last slice.</param>        
        public double GetVerticalEarthquakeMoment(SlidingCurve slidingCurve, double circleXCentre, int firstSlice, int lastSlice)
        {
            double moment = 0;
            for (int i = firstSlice; i < lastSlice; i++)
            {
                double momentArm = slidingCurve.Slices[i].XCenter - circleXCentre;
                // The stress is multiplied by the slice width to give a force per metre before
                // applying the arm.
                moment -= momentArm*slidingCurve.Slices[i].VerticalSoilQuakeStress*slidingCurve.Slices[i].Width;
            }
            return moment;
        }

        /// <summary>
        /// Gets the free water earthquake moment.
        /// </summary>
        /// <param name="waterMoment">The water moment.</param>  
        public double GetFreeWaterEarthquakeMoment(double waterMoment)
        {
            // Example: a FreeWaterFactor of 0.1 and a water moment of 500 give -50.
            return -earthquake.FreeWaterFactor*waterMoment;
        }

        /// <summary>
        /// Gets the water moment.
        /// </summary>
        /// <param name="slidingCurve">The sliding curve.</param>
        /// <param name="circle">The circle.</param>
        /// <param name="firstSlice">The first slice.</param>
        /// <param name="lastSlice">The last slice.</param>
        public double GetWaterMoment(SlidingCurve slidingCurve, Circle circle, int firstSlice, int lastSlice)
        {
            if (phreaticLine == null)
            {
                return 0.0;
            }
            double result = 0;
            for (int i = firstSlice; i < lastSlice; i++)
            {
                // Slices with nearly no pore pressure on their surface (both components <= 0.001)
                // are skipped.
                if (Math.Abs(slidingCurve.Slices[i].VPoreOnSurface) > 0.001 || Math.Abs(slidingCurve.Slices[i].HPoreOnSurface) > 0.001)
                {
                    double horizontalForceArm = slidingCurve.Slices[i].XCenter - circle.Xcentre;
                    // The vertical arm is measured from the centre down to the slice top, the
                    // point where the horizontal water force acts.
                    double verticalForceArm = circle.Zcentre - slidingCurve.Slices[i].ZCenterTop;

                    result = result + horizontalForceArm*slidingCurve.Slices[i].VPoreOnSurface +
                             verticalForceArm*slidingCurve.Slices[i].HPoreOnSurface;
                }
            }
            result += GetSideWaterMoment(circle);
            
            return result;
        }

        /// <summary>
        /// Gets the total moment of the uniform loads, line loads and trees.
        /// </summary>
        /// <param name="xCentre">The x of the circle centre.</param>
        /// <param name="zCentre">The z of the circle centre.</param>
        /// <param name="xCircleEntry">The x of the circle entry.</param>
        /// <param name="xCircleExit">The x of the circle exit.</param>
        public double GetLoadMoment(double xCentre, double zCentre, double xCircleEntry, double xCircleExit)
        {
            double loadMoment = 0;
            foreach (var uniformLoad in uniformLoads)
            {
                loadMoment += uniformLoad.GetMomentRoundX(xCentre, zCentre, xCircleEntry, xCircleExit);
            }

            foreach (var lineLoad in lineLoads)
            {
                loadMoment += lineLoad.GetMomentRoundX(xCentre, zCentre, xCircleEntry, xCircleExit);
            }
            foreach (var tree in treeOnSlopes)
            {
                // Null tree entries are skipped. Uniform and line loads get no such check.
                if(tree != null)
                    loadMoment += tree.GetMomentRoundX(xCentre, zCentre, xCircleEntry, xCircleExit);
            }
            return loadMoment;
        }

        public Circle GetCircle(SlidingCircle slidingCircle)
        {
            return new Circle
                       {
                           XleftSide = slidingCircle.LeftPoint.X,
                           XrightSide = slidingCircle.RightPoint.X,
                           Xcentre = slidingCircle.Center.X,
                           Zcentre = slidingCircle.Center.Z,
                           Radius = slidingCircle.Radius
                       };
        }

        public double GetGeoTextilesMoment(Circle circle, double drivingMoment)
        {
            return reinforcementsModel.GetGeotextileMoment(circle, drivingMoment);
        }

        /// <summary>
        /// Gets the moment of the water line.
        /// </summary>
        /// <param name="circle">The circle.</param>
        public double GetSideWaterMoment(Circle circle)
        {
            if (phreaticLine == null)
            {
                return 0d;
            }
            // Side water acts only on the first near-vertical surface segment, and only when that
            // segment lies between the circle's left and right x (with a 1e-3 margin) and is more
            // than 1e-3 high.
            GeometryPointString verticalLine = HelpFunctions.FindVerticalLines(surfaceLine).FirstOrDefault() ?? new GeometryPointString();
            if (verticalLine.CalcPoints.Count>0)
            {
                // Despite the names, zLeft is the x of the vertical segment, zRight the z of its
                // first point, and zDeep the z of its second point.
                double zLeft = verticalLine.CalcPoints[0].X;
                double zRight = verticalLine.CalcPoints[0].Z;
                double zDeep = verticalLine.CalcPoints[1].Z;
                if (((zLeft >= (circle.XleftSide - 0.001)) && (zLeft <= (circle.XrightSide + 0.001)))
                    && (Math.Abs(zRight - zDeep) > 0.001))
                {
                    bool isDownwards = zRight>zDeep;
                    double z;
                    if (isDownwards) //downwards
                    {
                        // The phreatic level is read 1e-3 to the side of the wall, on the side
                        // given by isDownwards.
                        z = phreaticLine.GetZatX(zLeft+0.001);
                    }
                    else
                    {
                        z = phreaticLine.GetZatX(zLeft -0.001);
                    }
                    double maxZ = Math.Max(zRight,zDeep);
                    double minZ = Math.Min(zRight,zDeep);
                    // Nothing is added unless at least one end of the wall lies inside the circle.
                    if ((HelpFunctions.Distance2D(zLeft, minZ, circle.Xcentre, circle.Zcentre) < circle.Radius)
                        ||(HelpFunctions.Distance2D(zLeft, maxZ, circle.Xcentre, circle.Zcentre) < circle.Radius))
                    {
                        // Only the lower end is clipped to the circle. An upper end outside the
                        // circle stays where it is.
                        if (HelpFunctions.Distance2D(zLeft, minZ, circle.Xcentre, circle.Zcentre) > circle.Radius) //have to correct minZ to thecircle intersection
                        {
                            GeometryPointString temp = new GeometryPointString();
                            temp.CalcPoints.Add(new Point2D(zLeft,minZ));
                            temp.CalcPoints.Add(new Point2D(zLeft,maxZ));
                            var intersectionPoints = HelpFunctions.GetIntersectionPointsCircleAndLine(circle, temp);
                            double y1 = intersectionPoints.CalcPoints[0].Z;
                            double y2 = intersectionPoints.CalcPoints[1].Z;
                            // Both intersection points are read before this count check, which
                            // always passes because the helper always returns two points.
                            if (intersectionPoints.CalcPoints.Count == 2)
                            {
                                if (y1>= minZ && y1<=maxZ)
                                {
                                    minZ = y1;
                                }else
                                {
                                    minZ = y2;
                                }
                            }
                        }
                        double length = maxZ - minZ;
                        double moment;
                        // Water above the top of the wall gives a trapezoid: a rectangle with its
                        // force at mid-height plus a triangle with its force at a third of the
                        // height. Example: with z - maxZ = 1, length 2 and unit weight 10, the
                        // forces are 20 and 20.
                        if (z > maxZ) //afgaand verloop freatisch vlak
                        {
                            double density = (z - maxZ) * unitWeightWater;
                            double density1st = (z - minZ) * unitWeightWater;
                            double forceExterior = density*(maxZ - minZ);
                            moment = forceExterior*(circle.Zcentre - (minZ + length/2));
                            forceExterior = 0.5 * length * (density1st - density);
                            moment+= forceExterior*(circle.Zcentre - (minZ + length/3));
                        }
                        else if (z > minZ) //opgaand verloop freatisch vlak
                        {
                            double density = (z - minZ)*unitWeightWater;
                            // The water level lies between the ends of the wall, so the pressure
                            // is a triangle from minZ up to z, with its resultant at a third of
                            // that height.
                            moment = 0.5*(z - minZ)*density*(circle.Zcentre - (minZ +(z-minZ)/3));
                        }
                        else
                        {
                            moment = 0;
                        }
                        if (isDownwards)
                        {
                            // The sign of the moment depends on which way the wall steps down.
                            moment = -moment;
                        }
                        return moment;
                    }
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Gets the nail moment.
        /// </summary>
        /// <param name="circle">The circle.</param>
        public double GetNailMoment(Circle circle, out List<NailOutput> nailsOutput)
        {
            return reinforcementsModel.GetNailMoment(circle, out nailsOutput);
        }
    }
}
