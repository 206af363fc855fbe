using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Data;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
	/// <summary>
	/// Calculation for Uplift van calculation model
	/// </summary>
	public class UpliftVanCalculation : SlidingCurveCalculation
	{
		#region Fields

		private double activeDrivingMoment;
		private double activeForce;
		private double activeResistingMoment;
		private double horForce;
		private double horQuakeForce;
		private double loadMomentLeft;
		private double loadMomentRight;
		private double passiveDrivingMoment;
		private double passiveForce;
		private double passiveResistingMoment;
		private double radLeft;
		private double radRight;
		private double drivingMoment;
		private double resistingMoment;
		private bool reverseGeom;
		private double soilMomentLeft;
		private double soilMomentRight;
		private double totDrivingLeft;
		private double totDrivingRight;
		private double waterMomentLeft;
		private double waterMomentRight;
		private double xActiveCentre;
		private double xMidLeft;
		private double xMidRight;
		private double xPassiveCentre;
		private double zActiveCentre;
		private double zMidLeft;
		private double zMidRight;
		private double zPassiveCentre;
		private double zTangent;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Value of the rotational point of the active circle [m]
		/// </summary>
		public double ZActiveCentre
		{
			get { return zActiveCentre; }
			set { zActiveCentre = value; }
		}

		/// <summary>
		/// Value of the rotational point of the passive circle [m]
		/// </summary>
		public double ZPassiveCentre
		{
			get { return zPassiveCentre; }
			set { zPassiveCentre = value; }
		}

		/// <summary>
		/// Value of the tangent point [m]
		/// </summary>
		public double ZTangent
		{
			get { return zTangent; }
			set { zTangent = value; }
		}

		/// <summary>
		/// Value of the driving moment [kN]
		/// </summary>
		public double DrivingMoment
		{
			get { return drivingMoment; }
			set { drivingMoment = value; }
		}

		#endregion Properties

		#region Private methods

		/// <summary>
		/// Returns water moment around given rotational point
		/// </summary>
		/// <param name="x">Place of rectangle, vertical segment</param>
		/// <param name="zTop">Top of rectangle [m]</param>
		/// <param name="zBottom">Bottom of rectangle [m]</param>
		/// <param name="zRotPoint">Rot point [m]</param>
		/// <returns>Water moment</returns>
		private double GetWaterMomentOnVerticalSegment(double x, double zTop, double zBottom, double zRotPoint) {
			// The two sample depths sit at a quarter and three quarters of the segment;
			// extrapolating their difference twice gives the pressures at the segment ends,
			// assuming pressure varies linearly over the segment.
			var dz = Math.Abs(zTop - zBottom);

			// bepaal de porienspanningen op 25% en 75% diepte van bovenkant verticaal vlak
			var zSamp1 = 0.25 * zBottom + 0.75 * zTop;
			var zSamp2 = 0.75 * zBottom + 0.25 * zTop;

			var p1 = StressCalculation.GetTotalPorePressure(x, zSamp1);
			var p2 = StressCalculation.GetTotalPorePressure(x, zSamp2);

			var waterpressureAverage = 0.5 * (p2 + p1);
			// tweemaal interpolatie: buitenkant in plaats van x = 1.5 * x - 0.5 * x_kant
			var pLow = waterpressureAverage + 2.0 * (p1 - waterpressureAverage);
			var pHigh = waterpressureAverage + 2.0 * (p2 - waterpressureAverage);

			// eerst constante deel berekenen
			// diepte tekenen niet meenemen, kracht naar links positief
			var force = Math.Min(pLow, pHigh) * dz;
			var arm = Math.Abs(zRotPoint - 0.5 * (zTop + zBottom));
			var moment = force * arm;
			// lineaire deel druk
			force = 0.5 * dz * Math.Abs(pLow - pHigh);
			double loc;
			if (pLow < pHigh) {
				loc = Math.Abs(zRotPoint - (zBottom + dz / 3.0));
			}
			else {
				loc = Math.Abs(zRotPoint - (zTop - dz / 3.0));
			}
			moment += force * loc;
			return moment;
		}

		#endregion Private methods

		#region Public methods

		/// <summary>
		/// Fill the slices of the given sliding curve
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		public override void FillSlices(SlidingCurve slidingCurve)
		{
			base.FillSlices(slidingCurve);

			// The cast throws InvalidCastException if a curve other than SlidingDualCircle reaches
			// this method; base slices must be filled before the centres are read.
			var slidingDualCircle = (SlidingDualCircle) slidingCurve;
			PrepareCalculation(slidingDualCircle);
		}

		/// <summary>
		/// Gets the safety factor using the Uplift van stability model
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		/// <returns>The safety factor</returns>
		public override double GetSafetyFactor(SlidingCurve slidingCurve)
		{
			if (slidingCurve is SlidingDualCircle) {
				var slidingDualCircle = (SlidingDualCircle) slidingCurve;
				return GetStabilityFactor(slidingDualCircle);
			}
			throw new ArgumentException(TranslateHelper.Translate(this, "SlidingCurveShouldBeDualCircle"));
		}

		/// <summary>
		/// Create the slices in the sliding curve
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		public override void CreateSlices(SlidingCurve slidingCurve)
		{
			var slicesCreator = new SlicesCreator();
			slicesCreator.Loads.AddRange(StressModel.LineLoads);
			slicesCreator.Loads.AddRange(StressModel.UniformLoads);
			foreach (var treeOnSlope in StressModel.TreeOnSlopes)
			{
				if (treeOnSlope != null)
					slicesCreator.Loads.AddRange(treeOnSlope.UniformLoads);
			}
			slicesCreator.ChangingPoints.AddRange(StressCalculation.GetVertexPoints());
			slicesCreator.SetSoilProfile2D(StressModel.SoilProfile);
			slicesCreator.SetYieldStressField(StressModel.YieldStressField);
			slicesCreator.SetWaternet(StressModel.Waternet);
			slicesCreator.SetSurfaceLine(StressModel.SoilProfile.Geometry.SurfaceLine);
			slicesCreator.MaximumSliceWidth = slidingCurve.MaximumSliceWidth;
			slicesCreator.CreateUpliftVanSlices(((SlidingDualCircle) slidingCurve));
			slidingCurve.SetSliceIndices();
		}

		/// <summary>
		/// Prepare the calculation
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		private void PrepareCalculation(SlidingDualCircle slidingCurve)
		{
			xPassiveCentre = slidingCurve.PassiveCircle.X;
			zPassiveCentre = slidingCurve.PassiveCircle.Z;
			xActiveCentre = slidingCurve.ActiveCircle.X;
			zActiveCentre = slidingCurve.ActiveCircle.Z;
			zTangent = slidingCurve.TangentLine;
			// The circle with the smaller x becomes the left one; the small tolerance treats
			// centres equal within 1e-9 as active-left. Radii assume both centres lie above the
			// tangent line.
			if (xActiveCentre < xPassiveCentre + 1e-9) {
				xMidLeft = xActiveCentre;
				zMidLeft = zActiveCentre;
				radLeft = zActiveCentre - zTangent;
				xMidRight = xPassiveCentre;
				zMidRight = zPassiveCentre;
				radRight = zPassiveCentre - zTangent;
			}
			else {
				xMidLeft = xPassiveCentre;
				zMidLeft = zPassiveCentre;
				radLeft = zPassiveCentre - zTangent;
				xMidRight = xActiveCentre;
				zMidRight = zActiveCentre;
				radRight = zActiveCentre - zTangent;
			}
		}

		/// <summary>
		/// Determines water moment on circle end
		/// </summary>
		/// <param name="circle">The circle to choose level of calculation</param>
		/// <param name="isLeft">Whether the calculation is for the left end</param>
		/// <returns>Water moment</returns>
		private double DetermineWaterMomentOnCircleEnd(Circle circle, bool isLeft)
		{
			//correct for points on circle
			var xMid = circle.Xcentre;
			// Pore pressure is sampled a micrometre inside the sliding body so a point exactly on
			// the vertical through the centre does not fall outside it.
			var x = isLeft ? xMid + 0.000001 : xMid - 0.000001;
			// bepaal m.b.v. maaiveldverloop en tangent punt aantal vlakken
			var zTop = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xMid);
			// With the tangent line at or above the surface there is no soil column under the
			// centre, so there is no water load.
			if (zTangent >= zTop) {
				return 0;
			}
			var localVertexes = GetVertexesInRange(xMid, zTangent, zTop);
			double moment = 0;
			for (var i = 0; i < localVertexes.Length - 1; i++) {
				// Vertexes run bottom to top, so element i+1 is the segment top and element i its
				// bottom.
				var vMoment = GetWaterMomentOnVerticalSegment(x, localVertexes[i + 1], localVertexes[i], circle.Zcentre);
				moment += vMoment;
			}
			// The left end pushes in the opposite rotational sense, so its moment is negated.
			if (isLeft) {
				moment = -moment;
			}
			return moment;
		}

		/// <summary>
		/// Gets vertical vertex values from given x in specified range
		/// </summary>
		/// <param name="x">The x coordinate</param>
		/// <param name="zBottom">The bottom</param>
		/// <param name="zTop">The top</param>
		/// <returns>The vertexes in range</returns>
		private double[] GetVertexesInRange(double x, double zBottom, double zTop)
		{
			// Vertical vertexes are assumed sorted upward; the bounds are inserted and rounded to
			// 9 decimals so near-equal values compare equal.
			var inRangeVertices = new List<double>(StressCalculation.GetVerticalVertexes(x));

			inRangeVertices.Insert(0, Math.Round(zBottom, 9));
			inRangeVertices.Add(Math.Round(zTop, 9));

			// Drops vertexes at or below the bottom so the array starts at zBottom; the second
			// loop drops those at or above zTop. An empty range leaves only the two bounds.
			while (inRangeVertices.Count > 1 && inRangeVertices[1] <= inRangeVertices[0])
			{
				inRangeVertices.RemoveAt(1);
			}

			while (inRangeVertices.Count > 1 && inRangeVertices[inRangeVertices.Count - 2] >= inRangeVertices[inRangeVertices.Count - 1])
			{
				inRangeVertices.RemoveAt(inRangeVertices.Count - 2);
			}

			return inRangeVertices.ToArray();
		}

		/// <summary>
		/// Returns the force of the water on the bar end.
		/// </summary>
		/// <param name="circle">The circle to choose level of calculation</param>
		/// <param name="isLeft">Whether the calculation is for the left end</param>
		/// <returns>Water force on bar end</returns>
		private double WaterForceOnBarEnd(Circle circle, bool isLeft)
		{
			//correct for point on circle
			var xMid = circle.Xcentre;
			var x = isLeft ? xMid + 0.000001 : xMid - 0.000001;
			var zTop = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xMid);
			if (zTangent >= zTop) {
				return 0;
			}

			var localVertexes = GetVertexesInRange(xMid, zTangent, zTop);

			double force = 0;
			for (var i = 0; i < localVertexes.Length - 1; i++) {
				// Each segment uses the pressure at its mid-depth, so force is pressure times
				// height summed over segments.
				var pressure = StressCalculation.GetTotalPorePressure(x, 0.5 * (localVertexes[i] + localVertexes[i + 1]));
				force += pressure * (localVertexes[i + 1] - localVertexes[i]);
			}
			return force;
		}

		/// <summary>
		/// Returns the force of the water on the bar end due to phreatic level.
		/// </summary>
		private double DeterminePoreOnSurface(double x) {
			// alleen mogelijk bij vorhanden zijn van freatische lijn
			if (StressModel.Waternet.PhreaticLine != null) {
				var zTop = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(x);
				var zBottom = StressModel.Waternet.PhreaticLine.GetZatX(x);
				// Triangular free-water pressure: half the water height times the pressure at the
				// surface. It is negative when the phreatic line is below the surface.
				return 0.5 * (zBottom - zTop) * StressCalculation.GetFreeWaterPressure(x, zTop);
			}
			return 0;
		}

		/// <summary>
		/// Returns the force of the water on the bar end.
		/// </summary>
		/// <param name="isLeft">Whether the calculation is for the left end</param>
		/// <returns>Water force on bar end</returns>
		private double DetermineHorizontalWaterForceAtBarDueToFreeWater(bool isLeft) {
			return isLeft ? DeterminePoreOnSurface(xMidLeft) : DeterminePoreOnSurface(xMidRight);
		}

		/// <summary>
		/// Det. hor. waterforce on bar due to ext. fe and
		/// on circle due to intern. water forces
		/// </summary>
		private double DetermineHorizontalWaterForceOnBarDueToInternPorePressures(bool isLeft) {
			if (isLeft) {
				var circle = new Circle();
				circle.Xcentre = xMidLeft;
				circle.Zcentre = zMidLeft;
				circle.Radius = radLeft;
				return WaterForceOnBarEnd(circle, true);
			}
			var circle1 = new Circle();
			circle1.Xcentre = xMidRight;
			circle1.Zcentre = zMidRight;
			circle1.Radius = radRight;
			return WaterForceOnBarEnd(circle1, false);
		}

		private double DetermineResultingHorizontalWaterForce() {
			var forceLeftFreeWater = DetermineHorizontalWaterForceAtBarDueToFreeWater(true);
			var forceRightFreeWater = DetermineHorizontalWaterForceAtBarDueToFreeWater(false);
			var forceLeftPorenWaterPressure = DetermineHorizontalWaterForceOnBarDueToInternPorePressures(true);
			var forceRightPorenWaterPressure = DetermineHorizontalWaterForceOnBarDueToInternPorePressures(false);
			// uitgaande van de ondersteuning is dit bovenstaande onbelangrijk
			return forceLeftFreeWater + forceLeftPorenWaterPressure - 
			       (forceRightFreeWater + forceRightPorenWaterPressure);
		}

		/// <summary>
		/// Returns moment of water forces on phreatic line at the given side of the slip circle
		/// </summary>
		private double DetermineWaterMomentOnBarDueToFreeWater(bool isLeft) {
			// alleen mogelijk bij vorhanden zijn van freatische lijn
			if (StressModel.Waternet.PhreaticLine != null) {
				var xMid = isLeft ? xMidLeft : xMidRight;
				var ul = DeterminePoreOnSurface(xMid);
				var zTop = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xMid);
				var zPh = StressModel.Waternet.PhreaticLine.GetZatX(xMid);
				double moment;
				// Free water above the surface acts at one third of its height above the surface,
				// measured from the tangent line as rotational level.
				if (zPh > zTop) {
					moment = ul * ((zPh - zTop) / 3.0 + zTop - zTangent);
				}
				else {
					moment = 0;
				}
				return moment;
			}
			return 0;
		}

		private double DetermineWaterMomentOnBarDueToInternPorePressures(bool isLeft, double zRotationalPoint) {
			var xMid = isLeft ? xMidLeft : xMidRight;
			var zTop = StressModel.SoilProfile.Geometry.SurfaceLine.GetZatX(xMid);
			if (zTangent >= zTop) {
				return 0;
			}
			var localVertexes = GetVertexesInRange(xMid, zTangent, zTop);

			double moment = 0;
			for (var i = 0; i < localVertexes.Length - 1; i++) {
				var vMoment = GetWaterMomentOnVerticalSegment(xMid, localVertexes[i + 1], localVertexes[i], 
					zRotationalPoint);
				moment += vMoment;
			}
			if (isLeft) {
				moment = -moment;
			}
			return moment;
		}

		private double DetermineWaterMomentOnActiveBarAroundGivenRotationalPoint(double zRotationalPoint) {
			if (!reverseGeom)
			{
				return DetermineWaterMomentOnBarDueToFreeWater(true) + 
				       DetermineWaterMomentOnBarDueToInternPorePressures(true, zRotationalPoint);
			}
			return DetermineWaterMomentOnBarDueToFreeWater(false) + 
			       DetermineWaterMomentOnBarDueToInternPorePressures(false, zRotationalPoint);
		}

		private double DetermineWaterMomentOnPassiveBarAroundGivenRotationalPoint(double zRotationalPoint) {
			if (!reverseGeom)
			{
				return DetermineWaterMomentOnBarDueToFreeWater(false) + 
				       DetermineWaterMomentOnBarDueToInternPorePressures(false, zRotationalPoint);
			}
			return DetermineWaterMomentOnBarDueToFreeWater(true) + 
			       DetermineWaterMomentOnBarDueToInternPorePressures(true, zRotationalPoint);
		}

		/// <summary>
		/// Bepaal drivende momenten
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		public void DetermineDrivingMoments(SlidingDualCircle slidingCurve) {
			// moment van gewicht grondlichaam om cirkels -> soilmoment
			// water momenten
			// belastingmoment 
			totDrivingLeft = 0;
			totDrivingRight = 0;

			// bepaal de grondmoment 
			var circle1 = new Circle();
			var circle2 = new Circle();
			circle1.Xcentre = slidingCurve.LeftCircle.X;
			circle1.Zcentre = slidingCurve.LeftCircle.Z;
			circle1.Radius = circle1.Zcentre - zTangent;
			circle1.XleftSide = slidingCurve.LeftPoint.X;
			circle1.XrightSide = circle1.Xcentre;
			circle2.Xcentre = slidingCurve.RightCircle.X;
			circle2.Zcentre = slidingCurve.RightCircle.Z;
			circle2.Radius = circle2.Zcentre - zTangent;
			circle2.XleftSide = circle2.Xcentre;
			circle2.XrightSide = slidingCurve.RightPoint.X;
			// Left circle spans slices 0 up to LeftNumber, right circle from RightNumber to the
			// end; the horizontal base between them is excluded from these moments.
			soilMomentLeft = MomentsCalculation.GetSoilMoment(slidingCurve, circle1, 0, slidingCurve.LeftNumber + 1);
			soilMomentRight = MomentsCalculation.GetSoilMoment(slidingCurve, circle2, slidingCurve.RightNumber,
				slidingCurve.Slices.Count);
			waterMomentLeft = MomentsCalculation.GetWaterMoment(slidingCurve, circle1, 0, slidingCurve.LeftNumber + 1);
			waterMomentRight = MomentsCalculation.GetWaterMoment(slidingCurve, circle2, slidingCurve.RightNumber, slidingCurve.Slices.Count);
			waterMomentLeft += DetermineWaterMomentOnCircleEnd(circle1, true);
			waterMomentRight += DetermineWaterMomentOnCircleEnd(circle2, false);
			loadMomentLeft = MomentsCalculation.GetLoadMoment(circle1.Xcentre, circle1.Zcentre, circle1.XleftSide, circle1.Xcentre);
			loadMomentRight = MomentsCalculation.GetLoadMoment(circle2.Xcentre, circle2.Zcentre, circle2.XrightSide, circle2.Xcentre);
			var drivingMomentBishopWithoutWaterMomentLeft = soilMomentLeft + waterMomentLeft + loadMomentLeft;
			var drivingMomentBishopWithoutWaterMomentRight = soilMomentRight + waterMomentRight + loadMomentRight;
			var earthQuakeMomentLeft = MomentsCalculation.GetEarthquakeMoment(slidingCurve, circle1, waterMomentLeft,
				drivingMomentBishopWithoutWaterMomentLeft, 0, slidingCurve.LeftNumber + 1, false);
			var earthQuakeMomentRight = MomentsCalculation.GetEarthquakeMoment(slidingCurve, circle2, waterMomentRight,
				drivingMomentBishopWithoutWaterMomentRight, slidingCurve.RightNumber, slidingCurve.Slices.Count, false);
			// store the total
			totDrivingLeft = drivingMomentBishopWithoutWaterMomentLeft + earthQuakeMomentLeft;
			totDrivingRight = drivingMomentBishopWithoutWaterMomentRight + earthQuakeMomentRight;

			// bepaal op basis van drivende momenten welke kant het meest kritisch is
			reverseGeom = Math.Abs(totDrivingRight) > Math.Abs(totDrivingLeft);
			slidingCurve.LeftToRight = !reverseGeom;
		}

		private double GetHorResistingForce(SlidingDualCircle slidingCurve, int startSlice, int endSlice, 
			double factorFO) {
			double force = 0;
			for (var i = startSlice; i <= endSlice; i++) {
				var slice = slidingCurve.Slices[i];
				// Mohr-Coulomb shear strength with phi in degrees converted to radians.
				var tau = slice.CohesionCalculated + slice.EffectiveStress * Math.Tan(slice.PhiCalculated * Math.PI / 180);
				force += slice.ArcLength * tau;
				slice.NormalStress = slice.EffectiveStress;
				slice.ShearStress = tau;
			}
			// The base resistance is divided by the trial factor here and multiplied back in the
			// resisting total, so it enters undivided.
			force = force / factorFO;
			return force;
		}

		private double GetHorQuakeForce(SlidingDualCircle slidingCurve, int startSlice, int endSlice)
		{
			var quakeForce = 0.0;
			for (var i = startSlice; i <= endSlice; i++)
			{
				var slice = slidingCurve.Slices[i];
				var tQuak = slice.HorizontalSoilQuakeStress * slice.Width;
				quakeForce += tQuak;
			}
			return quakeForce;
		}

		private double GetResistingMoment(SlidingDualCircle slidingCurve, int startSlice, int endSlice, double radius,
			double factorFO) {
			double moment = 0;
			for (var i = startSlice; i <= endSlice; i++) {
				var slice = slidingCurve.Slices[i];
				var cohesion = slice.CohesionCalculated;
				var tanPhi = Math.Tan(slice.PhiCalculated * Math.PI / 180);
				var bottomAngle = slice.BottomAngle;
				if (DrivingMoment > 0) {
					bottomAngle = -bottomAngle;
				}
				// The base angle is limited from below by (atan(tanPhi/F))/2 - 45 degrees to keep
				// the denominator below from approaching zero on steep passive slopes.
				var temp = 0.5 * Math.Atan(tanPhi / factorFO) - Math.PI / 4;
				if (bottomAngle <= temp)
				{ 
					// nieuwe criterium per, 18-2-05
					bottomAngle = temp;
				}
				var tanAlpha = Math.Tan(bottomAngle);
				// nieuwe criterium per, 5-10-05
				var tau = Math.Max(cohesion, (cohesion + slice.EffectiveStress * tanPhi) / (1 + tanAlpha * tanPhi / factorFO));
				slice.ShearStress = tau;
				// Normal stress is clipped at zero so a slice never carries tension.
				var tEff = Math.Max(0, slice.EffectiveStress - slice.ShearStress * tanAlpha / factorFO);
				slice.NormalStress = tEff;
				moment += slice.ArcLength * tau;
			}
			return moment * radius;
		}

		private Circle GetCircle(GeometryPoint slidingCircle) {
			var circle = new Circle();
			circle.Xcentre = slidingCircle.X;
			circle.Zcentre = slidingCircle.Z;
			circle.Radius = Math.Abs(slidingCircle.Z - ZTangent);
			return circle;
		}

		/// <summary>
		/// Relaxed lift methode om veiligheid te bepalen.
		/// Formeel moet lokale veiligheid gelijk zijn aan globale veiligheidsfactor.
		/// </summary>
		/// <param name="slidingCurve">De cirkel waarvan de factor van veiligheid moet worden bepaald.</param>
		/// <param name="relaxationFactor">Standaard 70%.</param>
		/// <returns>De factor van veiligheid.</returns>
		public double LiftMethode(SlidingDualCircle slidingCurve, double relaxationFactor) {
			resistingMoment = 0;
			// voor het bepalen van de nieuwe tsjirken 17-01-2005
			var startValueSafetyFactor = StartValueSafetyFactor;
			var stopCriterion = false;
			var iteration0 = 0;
			var iteration1 = 0;
			// stockCount and startCount swap with reverseGeom so the active side is always read
			// from its inner slice.
			var stockCount = !reverseGeom ? slidingCurve.RightNumber : slidingCurve.LeftNumber;
			var startCount = !reverseGeom ? slidingCurve.LeftNumber : slidingCurve.RightNumber;
			double topSliceHeightLeft;
			double topSliceHeightRight;
			if (!reverseGeom) {
				topSliceHeightRight = slidingCurve.Slices[startCount].TopRightZ - slidingCurve.Slices[startCount].BottomRightZ;
				topSliceHeightLeft = slidingCurve.Slices[stockCount].TopLeftZ - slidingCurve.Slices[stockCount].BottomLeftZ;
			}
			else {
				topSliceHeightLeft = slidingCurve.Slices[stockCount].TopRightZ - slidingCurve.Slices[stockCount].BottomRightZ;
				topSliceHeightRight = slidingCurve.Slices[startCount].TopLeftZ - slidingCurve.Slices[startCount].BottomLeftZ;
			}
			// initieel ontstaat het rotatiepunt net onder het beoordeelde vlak
			double distFromStockSliceToTheoRelPointLeft = topSliceHeightLeft / 3.0;
			double distFromStartSliceToTheoRelPointRight = topSliceHeightRight / 3.0;
			double lengthActiveArmLeft;
			double lengthActiveArmRight;
			if (!reverseGeom) {
				lengthActiveArmLeft = radLeft - distFromStartSliceToTheoRelPointRight;
				lengthActiveArmRight = radRight - distFromStockSliceToTheoRelPointLeft;
			}
			else {
				lengthActiveArmLeft = radLeft - distFromStockSliceToTheoRelPointLeft;
				lengthActiveArmRight = radRight - distFromStartSliceToTheoRelPointRight;
			}
			// Driving moments are turned into horizontal forces by dividing by the arm from centre
			// to rotation point.
			drivingMoment = totDrivingLeft / lengthActiveArmLeft + totDrivingRight / lengthActiveArmRight;
			var horizontalWaterForce = DetermineResultingHorizontalWaterForce();
			drivingMoment += horizontalWaterForce;
			// driving moment gelijk aan nul is probleem?
			if (Math.Abs(drivingMoment) < 0.001) {
				stopCriterion = true;
			}

			var activeCircle = !reverseGeom ? GetCircle(slidingCurve.ActiveCircle) : GetCircle(slidingCurve.PassiveCircle);
			slidingCurve.GeotextileMoment = MomentsCalculation.GetGeoTextilesMoment(activeCircle, drivingMoment);
			slidingCurve.NailMoment = MomentsCalculation.GetNailMoment(activeCircle);
			// Geotextile and nail moments are added only to the active side's resistance.
			var det = !reverseGeom ? slidingCurve.GeotextileMoment : 0.0;
			var deta = reverseGeom ? slidingCurve.GeotextileMoment : 0.0;
			var det1 = !reverseGeom ? slidingCurve.NailMoment : 0.0;
			var deta1 = reverseGeom ? slidingCurve.NailMoment : 0.0;
			var drivingMomentFromWaterForcesAtActiveZ =
				Math.Abs(DetermineWaterMomentOnActiveBarAroundGivenRotationalPoint(zTangent));
			var drivingMomentFromWaterForcesAtPassiveZ =
				Math.Abs(DetermineWaterMomentOnPassiveBarAroundGivenRotationalPoint(zTangent));
			if (!stopCriterion)	{
				do {
					iteration0 = iteration0 + 1;
					var factorFO = startValueSafetyFactor;
					resistingMoment = 0;
					var leftResistingMoment = GetResistingMoment(slidingCurve, 0, slidingCurve.LeftNumber, radLeft, 
						factorFO) + det + det1;
					var rightResistingMoment = GetResistingMoment(slidingCurve, slidingCurve.RightNumber, 
						slidingCurve.Slices.Count - 1, radRight, factorFO) + deta + deta1;
					horForce = GetHorResistingForce(slidingCurve, slidingCurve.LeftNumber + 1, 
						slidingCurve.RightNumber - 1, factorFO);
					horQuakeForce = GetHorQuakeForce(slidingCurve, slidingCurve.LeftNumber + 1, 
						slidingCurve.RightNumber - 1);
					// nieuw criterium: trek bij het schematiseren van de wig de hek-kracht in mindering, per 1-6-2005
					iteration1 = 0;
					double dxActiveForceTemporary;
					double dxPassiveForceTemporary;
					if (!reverseGeom) {
						dxActiveForceTemporary = (Math.Abs(totDrivingLeft) - Math.Abs(leftResistingMoment / 
							factorFO)) / lengthActiveArmLeft;
						dxPassiveForceTemporary = (Math.Abs(totDrivingRight) - Math.Abs(rightResistingMoment / 
							factorFO)) / lengthActiveArmRight;
					}
					else {
						dxActiveForceTemporary = (Math.Abs(totDrivingRight) - Math.Abs(rightResistingMoment / 
							factorFO)) / lengthActiveArmRight;
						dxPassiveForceTemporary = (Math.Abs(totDrivingLeft) - Math.Abs(leftResistingMoment / 
							factorFO)) / lengthActiveArmLeft;
					}
					// aanname dat unity check nog kleiner dan 1 is, maar helemaal niet nodig! eliminatieproncedure stopt bij het beoordeelde vlak
					if (dxActiveForceTemporary > 0 && dxPassiveForceTemporary > 0) {
						double dy;
						do {
							if (!reverseGeom) {
								lengthActiveArmLeft = radLeft - distFromStartSliceToTheoRelPointRight;
								lengthActiveArmRight = radRight - distFromStockSliceToTheoRelPointLeft;
								dxActiveForceTemporary = (Math.Abs(totDrivingLeft) - Math.Abs(leftResistingMoment / 
									factorFO)) / lengthActiveArmLeft;
								dxPassiveForceTemporary = (Math.Abs(totDrivingRight) - 
								                            Math.Abs(rightResistingMoment / factorFO)) / lengthActiveArmRight;
								activeDrivingMoment = totDrivingLeft;
								activeResistingMoment = leftResistingMoment;
								passiveDrivingMoment = totDrivingRight;
								passiveResistingMoment = rightResistingMoment;
							}
							else {
								lengthActiveArmLeft = radLeft - distFromStockSliceToTheoRelPointLeft;
								lengthActiveArmRight = radRight - distFromStartSliceToTheoRelPointRight;
								dxActiveForceTemporary = (Math.Abs(totDrivingRight) - Math.Abs(rightResistingMoment / 
									factorFO)) / lengthActiveArmRight;
								dxPassiveForceTemporary = (Math.Abs(totDrivingLeft) - Math.Abs(leftResistingMoment / 
									factorFO)) / lengthActiveArmLeft;
								activeDrivingMoment = totDrivingRight;
								activeResistingMoment = rightResistingMoment;
								passiveDrivingMoment = totDrivingLeft;
								passiveResistingMoment = leftResistingMoment;
							}
							var tWig = distFromStartSliceToTheoRelPointRight; // voor relaxatie
							// New rotation height balances the passive force moment plus water
							// moments against the active force.
							distFromStartSliceToTheoRelPointRight = (dxPassiveForceTemporary * topSliceHeightLeft / 3.0 
							                                         + drivingMomentFromWaterForcesAtPassiveZ 
							                                         - drivingMomentFromWaterForcesAtActiveZ)
							                                        / dxActiveForceTemporary;
							// relaxatie 25-10-2005
							distFromStartSliceToTheoRelPointRight = tWig + relaxationFactor * 
							                                        (distFromStartSliceToTheoRelPointRight - tWig);
							distFromStartSliceToTheoRelPointRight = Math.Max(0, distFromStartSliceToTheoRelPointRight);
							distFromStartSliceToTheoRelPointRight = Math.Min(topSliceHeightRight, 
								distFromStartSliceToTheoRelPointRight);
							dy = Math.Abs(distFromStartSliceToTheoRelPointRight - tWig);
							iteration1 = iteration1 + 1;
							// eliminatie procedure mag niet meer dan 20 lopen per beoordeeld vlak. af en toe is dit nodig.
						} while (!(dy < 0.001 || iteration1 >= 20));
					}
					drivingMoment = totDrivingLeft / lengthActiveArmLeft + totDrivingRight / lengthActiveArmRight;
					// toevoegen drijvend momenten 17-1-05					 							
					drivingMoment += horizontalWaterForce;
					resistingMoment = Math.Abs(leftResistingMoment) / lengthActiveArmLeft + 
						Math.Abs(rightResistingMoment) / lengthActiveArmRight +
						Math.Abs(horForce) * factorFO - Math.Abs(horQuakeForce);
					if (!reverseGeom)
					{ 
						activeForce = (Math.Abs(totDrivingLeft) - 
						               Math.Abs(leftResistingMoment) / factorFO) / lengthActiveArmLeft;
						passiveForce = (Math.Abs(totDrivingRight) - 
						                Math.Abs(rightResistingMoment / factorFO)) / lengthActiveArmRight;
						activeDrivingMoment = totDrivingLeft;
						activeResistingMoment = leftResistingMoment;
						passiveDrivingMoment = totDrivingRight;
						passiveResistingMoment = rightResistingMoment;
					}
					else
					{  
						passiveForce = (Math.Abs(totDrivingLeft) - 
						                Math.Abs(leftResistingMoment / factorFO)) / lengthActiveArmLeft;
						activeForce = (Math.Abs(totDrivingRight) - 
						               Math.Abs(rightResistingMoment / factorFO)) / lengthActiveArmRight;
						activeDrivingMoment = totDrivingRight;
						activeResistingMoment = rightResistingMoment;
						passiveDrivingMoment = totDrivingLeft;
						passiveResistingMoment = leftResistingMoment;
					}
					// The first pass stores forces as the initial values; later passes overwrite
					// the final ones.
					if (iteration0 == 1) {
						slidingCurve.ActiveForce0 = activeForce;
						slidingCurve.PassiveForce0 = passiveForce;
						slidingCurve.HorizontalForce0 = horForce;
					}
					else
					{  // alle externe forces moeten maar een keer meedoen
						slidingCurve.ActiveForce = activeForce;
						slidingCurve.PassiveForce = passiveForce;
						slidingCurve.HorizontalForce = horForce;
						slidingCurve.DrivingMomentActive = activeDrivingMoment;
						slidingCurve.DrivingMomentPassive = passiveDrivingMoment;
						slidingCurve.ResistingMomentActive = activeResistingMoment;
						slidingCurve.ResistingMomentPassive = passiveResistingMoment;
					}
					// The next trial factor is resistance over driving force; convergence is a
					// change below 0.001.
					startValueSafetyFactor = resistingMoment / Math.Abs(drivingMoment);
					if (Math.Abs(startValueSafetyFactor - factorFO) < 0.001) {
						stopCriterion = true;
					}

					// Caps the outer loop at 16 passes; more than 15 is reported as non-convergence
					// below.
					if (iteration0 > 15) { // opvangen gevallen dat het proces vasthangt op SF
						stopCriterion = true;
					}
					if (Math.Abs(resistingMoment) < 0.001 || startValueSafetyFactor < 0.001) {
						stopCriterion = true;
					}
				} while (!stopCriterion);
			}
			var safetyFactor = startValueSafetyFactor;

			if (Math.Abs(drivingMoment) < 0.001) {
				// 9999.999 marks a failed calculation; the error is logged rather than thrown.
				safetyFactor = 9999.999;
				var message = string.Format(LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation), 
					                          "DrivingMomentTooSmall"),
					slidingCurve);
				LogMessages.Add(new LogMessage(LogMessageType.Error, this, message));
			}
			else {
				if (iteration1 >= 20) {
					safetyFactor = 9999.999;
					var message = string.Format(
						LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation), 
							"MaximumNumberOfIterationsIsReachedForMomentEquilibrium"), 15, slidingCurve);
					LogMessages.Add(new LogMessage(LogMessageType.Error, this, message));
				}
				if (iteration0 > 15) {
					safetyFactor = 9999.999;
					var message = string.Format(LocalizationManager
						.GetTranslatedText(typeof(UpliftVanCalculation), "MaximumNumberOfIterationsIsReached"), 
							15, slidingCurve);
					LogMessages.Add(new LogMessage(LogMessageType.Error, this, message));
				}
				else if (Math.Abs(resistingMoment) < 0.001 || startValueSafetyFactor < 0.001) {
					// afwijking in berekening bij 1 mm
					safetyFactor = 9999.999;
					var message = string.Format(LocalizationManager.GetTranslatedText(typeof(UpliftVanCalculation), 
						                          "ResistingMomentTooSmall"), slidingCurve);
					LogMessages.Add(new LogMessage(LogMessageType.Error, this, message));
				}
			}
			return safetyFactor;
		}

		/// <summary>
		/// Gets the stability factor
		/// </summary>
		/// <param name="slidingCurve">The sliding curve</param>
		/// <returns>Stability factor</returns>
		private double GetStabilityFactor(SlidingDualCircle slidingCurve)
		{
			DetermineDrivingMoments(slidingCurve);
			// Relaxation factor 0.7 is used for the rotation-point iteration.
			slidingCurve.SafetyFactor = LiftMethode(slidingCurve, 0.7);
			return slidingCurve.SafetyFactor;
		}

		#endregion Public methods

	}
}
