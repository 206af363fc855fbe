using System;
using System.Linq;
using NUnit.Framework;

using Quarovan.Dam.Data;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard.Validation;

namespace Quarovan.Dam.Tests
{
	/// <summary>
	/// Test the NonWaterretainingObject.
	/// </summary>
	[TestFixture]
	public class NonWaterRetainingObjectInSurfaceLineTest
	{
		private NonWaterRetainingObjectInSurfaceLine nwoSurf;
		private NonWaterRetainingObject nonWaterRetainingObject;
		private SurfaceLine2 surfaceLine;
		
		
		/// <summary>
		/// Sets up the non water retaining object and the surface line for each test.
		/// </summary>		
		[SetUp]
		public void TestSetup()
		{
			// The object gets its default bench dimensions from GetDefaultValuesPerCategoryAndType
			// below. Those defaults give a total width of 10 (see TestBtotal), which the fit tests
			// rely on.
			nonWaterRetainingObject = new NonWaterRetainingObject();
			nonWaterRetainingObject.Category = NonWaterRetainingObjectCategory.Bench;
			nonWaterRetainingObject.Type = NonWaterRetainingObjectType.NewBench;
			nonWaterRetainingObject.PhreaticAdaption = PhreaticAdaptionType.Right;
			// MaxDistanceFromToe of 1000 is far larger than the profile, so the search range is
			// not limited by it unless a test lowers it.
			nonWaterRetainingObject.MaxDistanceFromToe = 1000;
			
			nonWaterRetainingObject.GetDefaultValuesPerCategoryAndType(NonWaterRetainingObjectCategory.Bench, NonWaterRetainingObjectType.NewBench);
			
			surfaceLine = new SurfaceLine2();
			surfaceLine.Geometry = new LocalizedGeometryPointString();
			// Each characteristic point must coincide with a geometry point. Every point below is
			// therefore added through EnsurePoint or EnsurePointOfType on the geometry itself.
			surfaceLine.CharacteristicPoints.GeometryMustContainPoint = true;
			
			// The profile runs from x 0 to 120 with the dike between toes at 40 and 86. A ditch
			// lies between 100 and 104 with its bottom at -1.5. The expected values in the tests
			// are taken from these coordinates.
			surfaceLine.EnsurePointOfType(0,0, CharacteristicPointType.SurfaceLevelOutside);
			surfaceLine.EnsurePoint(10,0);
			surfaceLine.EnsurePointOfType(40,0, CharacteristicPointType.DikeToeAtRiver);
			surfaceLine.EnsurePointOfType(56,8, CharacteristicPointType.DikeTopAtRiver);
			surfaceLine.EnsurePointOfType(60,8, CharacteristicPointType.TrafficLoadOutside);
			surfaceLine.EnsurePointOfType(68,8, CharacteristicPointType.TrafficLoadInside);
			surfaceLine.EnsurePointOfType(70,8, CharacteristicPointType.DikeTopAtPolder);
			surfaceLine.EnsurePointOfType(86,0, CharacteristicPointType.DikeToeAtPolder);
			surfaceLine.EnsurePointOfType(100,0, CharacteristicPointType.DitchDikeSide);
			
			// The ditch bottom points are what the skip-ditch tests jump over, so moving them
			// changes the expected 89.9 results.
			surfaceLine.EnsurePointOfType(101,-1.5, CharacteristicPointType.BottomDitchDikeSide);
			surfaceLine.EnsurePointOfType(103,-1.5, CharacteristicPointType.BottomDitchPolderSide);
			
			surfaceLine.EnsurePointOfType(104,0, CharacteristicPointType.DitchPolderSide);
			surfaceLine.EnsurePointOfType(120,0, CharacteristicPointType.SurfaceLevelInside);
			
			// the nwo in surfaceLine.
			nwoSurf = new NonWaterRetainingObjectInSurfaceLine();
			nwoSurf.NonWaterRetainingObject = nonWaterRetainingObject;
			// Right is the polder side and Left is the river side. Tests override this per case
			// because start location and step direction depend on it.
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nwoSurf.SurfaceLine = surfaceLine;
			// Step size used when moving the fit position. DetermineNewFitPostionX moves by
			// exactly this amount unless a ditch is skipped.
			nwoSurf.StepSizeX = 0.5;
		}
		
		[TearDown] 
		public void TearDown()
		{
			// Each SetUp creates a fresh surface line, so it is disposed here after every test.
			surfaceLine.Dispose();
		}
		
		/// <summary>
		/// Unit test for determine start location polder side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtPolderSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(false);
			// On the polder side without limits the start lies beyond the ditch, at 109.
			Assert.AreEqual(109, result);
		}

		/// <summary>
		/// Unit test for determine start location river side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtRiverSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(false);
			Assert.AreEqual(1, result);
		}

		/// <summary>
		/// Unit test for determine start location polder side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtPolderSideWithMaxDistance()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nonWaterRetainingObject.MaxDistanceFromToe = 30;
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(false);
			// With MaxDistanceFromToe 30 the start moves from 109 to 106.
			Assert.AreEqual(106, result);
		}
		
		/// <summary>
		/// Unit test for determine start location polder side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtPolderSideWithMaxDistance2()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nonWaterRetainingObject.MaxDistanceFromToe = 5;
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(false);
			// With MaxDistanceFromToe 5 the expected start is 81, which is 5 short of the polder
			// toe at 86.
			Assert.AreEqual(81, result);
		}

		/// <summary>
		/// Unit test for determine start location river side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtRiverSideWithMaxDistance()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;
			nonWaterRetainingObject.MaxDistanceFromToe = 30;
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(false);
			// On the river side MaxDistanceFromToe 30 shifts the start from 1 to 10.
			Assert.AreEqual(10, result);
		}

		/// <summary>
		/// Unit test for determine start location polder side.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectAtPolderSideWithMaxDistanceSkipingDitch()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nonWaterRetainingObject.MaxDistanceFromToe = 28;
			// Passing true skips the ditch, so the start comes out at 89.9 on the dike side of the
			// ditch instead of beyond it.
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(true);
			Assert.AreEqual(89.9, result, 1E-3);
		}

		
		/// <summary>
		/// Unit test for determine start location with extended bottom ditch.
		/// </summary>
		[Test]
		public void TestDetermineStartLocationForNonWaterRetainingObjectSkippingDitch()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			var sl = nwoSurf.SurfaceLine;
			// Moves the last point from x 120 to 115. The skip-ditch result stays 89.9, so the
			// start does not depend on where the profile ends.
			sl.Geometry.Points[sl.Geometry.Count - 1].X = 115; 
			nwoSurf.SurfaceLine = sl;
			
			double result = nwoSurf.DetermineStartLocationForNonWaterRetainingObject(true);
			Assert.AreEqual(89.9, result, 1E-3);
		}
		
		/// <summary>
		/// Unit test for determining the X position.
		/// </summary>
		[Test]
		public void TestDetermineNewFitPostionX()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nwoSurf.StepSizeX = 0.5;
			double newPosition = nwoSurf.DetermineNewFitPostionX(1.0, false);
			// On the polder side a step moves towards lower x: 1.0 - 0.5 = 0.5.
			Assert.AreEqual(0.5, newPosition);

			nwoSurf.GridPosition = MStabGridPosition.Left;
			nwoSurf.StepSizeX = 1.5;
			newPosition = nwoSurf.DetermineNewFitPostionX(1.0, false);
			// On the river side a step moves towards higher x: 1.0 + 1.5 = 2.5.
			Assert.AreEqual(2.5, newPosition);
		}

		/// <summary>
		/// Unit test for determining the X position.
		/// </summary>
		[Test]
		public void TestDetermineNewFitPostionXSkippingDitch()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			nwoSurf.StepSizeX = 0.5;

//	SurfaceLevelOutside                        x:    0 ; z:    0
//	DikeToeAtRiver                             x:   40 ; z:    0
//	DikeTopAtRiver                             x:   56 ; z:    8
//	TrafficLoadOutside                         x:   60 ; z:    8
//	TrafficLoadInside                          x:   68 ; z:    8
//	DikeTopAtPolder                            x:   70 ; z:    8
//	DikeToeAtPolder                            x:   86 ; z:    0
//	DitchDikeSide                              x:  100 ; z:    0
//	BottomDitchDikeSide                        x:  101 ; z:   -1.5
//	BottomDitchPolderSide                      x:  103 ; z:   -1.5
//	DitchPolderSide                            x:  104 ; z:    0
//	SurfaceLevelInside                         x:  120 ; z:    0
			
			Assert.AreEqual(104.5, nwoSurf.DetermineNewFitPostionX(105.0, true));
			
			// A position of 104.5 lies at the ditch, so the step jumps across it to 89.9 instead
			// of going to 104.0.
			Assert.AreEqual(89.9, nwoSurf.DetermineNewFitPostionX(104.5, true));
			
			// A position on the ditch bottom also maps to 89.9.
			Assert.AreEqual(89.9, nwoSurf.DetermineNewFitPostionX(103.0, true));
			
			// From 90.5 a normal step would give 90.0, but the expected result is still 89.9.
			Assert.AreEqual(89.9, nwoSurf.DetermineNewFitPostionX(90.5, true));
			
			// From 90.0 normal stepping resumes: 90.0 - 0.5 = 89.5.
			Assert.AreEqual(89.5, nwoSurf.DetermineNewFitPostionX(90.0, true));

			nwoSurf.GridPosition = MStabGridPosition.Left;
			nwoSurf.StepSizeX = 1.5;
			double newPosition = nwoSurf.DetermineNewFitPostionX(1.0, true);
			// Ditch skipping has no effect on the river side here; the plain step 1.0 + 1.5 = 2.5
			// is expected.
			Assert.AreEqual(2.5, newPosition);
		}
		
		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineSimplePolderSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;

			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(109))
			{
				// Points are counted from the end because fitting inserts points. Count-2 is the
				// last bench point before the profile end.
				Assert.AreEqual(119, sl.Geometry.Points[sl.Geometry.Count-2].X);
				// The bench bottom lies at x 115 and z -2.
				Assert.AreEqual(115, sl.Geometry.Points[sl.Geometry.Count-3].X);
				Assert.AreEqual(-2, sl.Geometry.Points[sl.Geometry.Count-3].Z);
			}
		}


		[Test]
		public void AreCharacteristicsPointsAddedCorrect()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;

			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(109)) {
				// All four bench points inserted by the fit must be registered as characteristic
				// points, not only as plain geometry points.
				Assert.IsTrue(sl.IsCharacteristicPoint(sl.Geometry.Points[sl.Geometry.Count-2])); // 119 - Bottom Bench PolderSide
				Assert.AreEqual(true, sl.IsCharacteristicPoint(sl.Geometry.Points[sl.Geometry.Count-3])); // 115	- Bottom Bench Dike side			
				Assert.AreEqual(true, sl.IsCharacteristicPoint(sl.Geometry.Points[sl.Geometry.Count-4])); //109	- Top Bench
				Assert.AreEqual(true, sl.IsCharacteristicPoint(sl.Geometry.Points[sl.Geometry.Count-5])); // 109 - begin
			}
		}

		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineSimplePolderSideFail()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;

			// A start of 85.9 lies just inside the polder toe at 86, so the fit returns null. In
			// C#, a using block on null skips Dispose, so no exception occurs.
			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(85.9))
			{
				Assert.AreEqual(null, sl);
			}
		}
		
		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line, in case of a rotation of the non
		/// water retaining object.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineRotateAntiClockwisePolderSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;
			SurfaceLine2 localSurfaceLine = nwoSurf.SurfaceLine;

			// Raising the end point tilts the ground beyond the ditch. The bench is then expected
			// to follow that slope (rotated anticlockwise).
			localSurfaceLine.Geometry.Points[localSurfaceLine.Geometry.Count-1].Z = 2.106439961398334;
			// The edited profile is validated first, so a broken geometry fails with its own
			// message rather than inside the fit.
			var validationResult = localSurfaceLine.Validate().FirstOrDefault(vr => vr.MessageType == ValidationResultType.Error);
			if (validationResult != null)throw new SurfaceLineException(validationResult.Text);

			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(109))
			{
				Assert.AreEqual(118.914, sl.Geometry.Points[sl.Geometry.Count-2].X, 1E-3);
				Assert.AreEqual(1.964,    sl.Geometry.Points[sl.Geometry.Count-2].Z, 1E-3);
				Assert.AreEqual(115.21,  sl.Geometry.Points[sl.Geometry.Count-3].X, 1E-3);
				Assert.AreEqual(-0.541,   sl.Geometry.Points[sl.Geometry.Count-3].Z, 1E-3);
				Assert.AreEqual(113.227, sl.Geometry.Points[sl.Geometry.Count-4].X, 1E-3); // benchTop
				Assert.AreEqual(-0.803,   sl.Geometry.Points[sl.Geometry.Count-4].Z, 1E-3);
				Assert.AreEqual(109,      sl.Geometry.Points[sl.Geometry.Count-5].X, 1E-3);
				// The begin point stays at x 109 but takes the z of the sloped ground there.
				Assert.AreEqual(0.658,    sl.Geometry.Points[sl.Geometry.Count-5].Z, 1E-3);
			}
		}

		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line, in case of a rotation of the non
		/// water retaining object.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineRotateClockwisePolderSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;

			SurfaceLine2 localSurfaceLine = nwoSurf.SurfaceLine;

			// This is the mirror case of the anticlockwise test. The expected values repeat those
			// of the anticlockwise test with the sign of Z flipped, while the X values differ.
			localSurfaceLine.Geometry.Points[localSurfaceLine.Geometry.Count - 1].Z = -2.106439961398334;
			var validationResult = localSurfaceLine.Validate().FirstOrDefault(vr => vr.MessageType == ValidationResultType.Error);
			if (validationResult != null)throw new SurfaceLineException(validationResult.Text);

			using (var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(109))
			{
				// PLLine2 - ShoulderTopPolderSide,
				Assert.AreEqual(118.914, sl.Geometry.Points[sl.Geometry.Count - 2].X, 1E-3);
				Assert.AreEqual(-1.964,   sl.Geometry.Points[sl.Geometry.Count - 2].Z, 1E-3);

				// ShoulderBottomPolderSide,
				Assert.AreEqual(114.688, sl.Geometry.Points[sl.Geometry.Count - 3].X, 1E-3);
				Assert.AreEqual(-3.424,   sl.Geometry.Points[sl.Geometry.Count - 3].Z, 1E-3);

				Assert.AreEqual(112.705, sl.Geometry.Points[sl.Geometry.Count - 4].X, 1E-3); // benchTop

				Assert.AreEqual(-3.163,   sl.Geometry.Points[sl.Geometry.Count - 4].Z, 1E-3);

				// Begin - DikeToeAtPolder,
				Assert.AreEqual(109,      sl.Geometry.Points[sl.Geometry.Count - 5].X, 1E-3);
				Assert.AreEqual(-0.658,   sl.Geometry.Points[sl.Geometry.Count - 5].Z, 1E-3);
			}
		}

		/// <summary>
		/// Unit test to Fit Bench In Bottom ditch on polder side, that is in this case the point BottomDitchPolderSide.
		/// The ditch length will be extended with 5m.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineOnBottomDitchPolderPoint()
		{
			nwoSurf.GridPosition = MStabGridPosition.Right;

			// Fitting at 103 starts on the ditch bottom point BottomDitchPolderSide, so the begin
			// point keeps z -1.5.
			using (var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(103))
			{
				// PLLine2 - ShoulderTopPolderSide,
				Assert.AreEqual(112.887, sl.Geometry.Points[sl.Geometry.Count - 2].X, 1E-3);
				Assert.AreEqual(0, sl.Geometry.Points[sl.Geometry.Count - 2].Z, 1E-3);

				// ShoulderBottomPolderSide,
				Assert.AreEqual(109.232, sl.Geometry.Points[sl.Geometry.Count - 3].X, 1E-3);
				Assert.AreEqual(-2.578, sl.Geometry.Points[sl.Geometry.Count - 3].Z, 1E-3);

				Assert.AreEqual(107.255,   sl.Geometry.Points[sl.Geometry.Count - 4].X, 1E-3); // benchTop
				Assert.AreEqual(-2.878,    sl.Geometry.Points[sl.Geometry.Count - 4].Z, 1E-3);

				// DitchDikeSide more upstream
				Assert.AreEqual(103, sl.Geometry.Points[sl.Geometry.Count - 5].X, 1E-3);
				Assert.AreEqual(-1.5,  sl.Geometry.Points[sl.Geometry.Count - 5].Z, 1E-3);
			}
		}
		
		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineSimpleRiverSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;

			// On the river side point indices count from the start. The bench spans 1 to 11, again
			// the default width of 10.
			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(1))
			{
				Assert.AreEqual(11, sl.Geometry.Points[4].X);
				Assert.AreEqual(7, sl.Geometry.Points[3].X);
				Assert.AreEqual(-2, sl.Geometry.Points[3].Z);
			}
		}

		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineSimpleRiverSideFail()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;

			// A start of 40.1 lies just past the river toe at 40, so the fit returns null.
			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(40.1))
			{
				Assert.AreEqual(null, sl);
			}
		}
		
		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line, in case of a rotation of the non
		/// water retaining object.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineRotateAntiClockwiseRiverSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;
			SurfaceLine2 localSurfaceLine = nwoSurf.SurfaceLine;

			// Lowering the first point tilts the river-side ground so that the bench rotates. The
			// validation that follows catches geometry errors before fitting.
			localSurfaceLine.Geometry.Points[0].Z = -2.106439961398334;
			var validationResult = localSurfaceLine.Validate().FirstOrDefault(vr => vr.MessageType == ValidationResultType.Error);
			if (validationResult != null)throw new SurfaceLineException(validationResult.Text);

			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(1))
			{
				Assert.AreEqual(1, sl.Geometry.Points[1].X, 1E-3);
				Assert.AreEqual(-1.896, sl.Geometry.Points[1].Z, 1E-3);
				Assert.AreEqual(5.307, sl.Geometry.Points[2].X, 1E-3);
				Assert.AreEqual(-3.101, sl.Geometry.Points[2].Z, 1E-3);
				Assert.AreEqual(7.270, sl.Geometry.Points[3].X, 1E-3);
				Assert.AreEqual(-2.722, sl.Geometry.Points[3].Z, 1E-3);
				Assert.AreEqual(10.819, sl.Geometry.Points[4].X, 1E-3);
				// The bench end lands at x 10.819 on the original level z 0.
				Assert.AreEqual(0, sl.Geometry.Points[4].Z, 1E-3);
			}
		}

		/// <summary>
		/// Unit test to Fit Non Water Retaining Object In Surface Line, in case of a rotation of the non
		/// water retaining object.
		/// </summary>
		[Test]
		public void TestFitNonWaterRetainingObjectInSurfaceLineRotateClockwiseRiverSide()
		{
			nwoSurf.GridPosition = MStabGridPosition.Left;
			SurfaceLine2 localSurfaceLine = nwoSurf.SurfaceLine;

			// This is the mirror case of the river-side anticlockwise test with the first point
			// raised. Bench end x 10.819 is the same in both cases.
			localSurfaceLine.Geometry.Points[0].Z = 2.106439961398334;
			var validationResult = localSurfaceLine.Validate().FirstOrDefault(vr => vr.MessageType == ValidationResultType.Error);
			if (validationResult != null)throw new SurfaceLineException(validationResult.Text);

			using(var sl = nwoSurf.FitNonWaterRetainingObjectInSurfaceLine(1))
			{
				Assert.AreEqual(1, sl.Geometry.Points[1].X, 1E-3);
				Assert.AreEqual(1.896, sl.Geometry.Points[1].Z, 1E-3);
					
				Assert.AreEqual(4.548, sl.Geometry.Points[2].X, 1E-3);
				Assert.AreEqual(-0.826, sl.Geometry.Points[2].Z, 1E-3);
					
				Assert.AreEqual(6.512, sl.Geometry.Points[3].X, 1E-3);
				Assert.AreEqual(-1.205, sl.Geometry.Points[3].Z, 1E-3);
					
				Assert.AreEqual(10.819, sl.Geometry.Points[4].X, 1E-3);
				Assert.AreEqual(0, sl.Geometry.Points[4].Z, 1E-3);
			}
		}
	}
	
	/// <summary>
	/// Test the NonWaterretainingObject.
	/// </summary>
	[TestFixture]
	public class NonWaterRetainingObjectTest
	{
		private NonWaterRetainingObject nonWaterRetainingObject;
		
		/// <summary>
		/// Creates a new non water retaining object for each test.
		/// </summary>
		[SetUp]
		public void TestSetup()
		{
			nonWaterRetainingObject = new NonWaterRetainingObject();
		}
		
		/// <summary>
		/// Unit test for B total
		/// </summary>
		[Test]
		public void TestBtotal()
		{
			// Btotal of the default new bench is 10, which matches the 10 wide spans in the fit
			// tests above.
			nonWaterRetainingObject.GetDefaultValuesPerCategoryAndType(NonWaterRetainingObjectCategory.Bench, NonWaterRetainingObjectType.NewBench);
			Assert.AreEqual(10, nonWaterRetainingObject.Btotal());
			nonWaterRetainingObject.H1 = 3.0;
			nonWaterRetainingObject.H2 = 6.0;
			nonWaterRetainingObject.N1 = 0.5;
			nonWaterRetainingObject.N2 = 1.0;
			nonWaterRetainingObject.B  = 5.0;
			// With these dimensions the expected total width is 11.5.
			Assert.AreEqual(11.5, nonWaterRetainingObject.Btotal());
		}
	}
}
