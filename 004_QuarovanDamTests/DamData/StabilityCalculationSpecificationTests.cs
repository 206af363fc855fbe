using System.IO;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Tests.DamData
{
    [TestFixture]
    public class StabilityCalculationSpecificationTests
    {
        /// <summary>
        /// Of the four pairings of load situation and dry sensitivity only normal traffic on a dry
        /// sensitive dike is dry. Each specification holds its own copy of the parameters: the
        /// given ones keep model Bishop and stay wet, and the dry one is not changed by the next
        /// call. The location gives the materials and the negated 2D origin offset (5 gives -5),
        /// dike, location and model the project file name.
        /// </summary>
        [Test]
        public void OnlyNormalTraficOnADrySensitiveDikeIsDry()
        {
            var location = new Location("L1") { DikeEmbankmentMaterial = "Clay", ShoulderEmbankmentMaterial = "Sand", XSoilGeometry2DOrigin = 5 };
            var profile = new SoilProfile1D { Name = "P1" };
            var parameters = new MStabParameters();
            var calculation = new StabilityCalculation();

            DamFailureMechanismeCalculationSpecification Get(LoadSituation loadSituation, DikeDrySensitivity sensitivity) =>
                calculation.GetSpecification("D13", "soils.mdb", location, new SoilGeometry(profile), MStabModelType.UpliftVan,
                                             loadSituation, sensitivity, HydraulicShortcutType.Bure, parameters);

            var dry = Get(LoadSituation.NormalTrafic, DikeDrySensitivity.DrySensitive);
            Assert.IsFalse(Get(LoadSituation.NormalTrafic, DikeDrySensitivity.None).FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
            Assert.IsFalse(Get(LoadSituation.FloodAndWind, DikeDrySensitivity.DrySensitive).FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);
            Assert.IsFalse(Get(LoadSituation.FloodAndWind, DikeDrySensitivity.None).FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.IsDrySituation);

            MStabParameters dryParameters = dry.FailureMechanismeParamatersMStab.MStabParameters;
            Assert.IsTrue(dryParameters.GeometryCreationOptions.IsDrySituation);
            Assert.IsFalse(parameters.GeometryCreationOptions.IsDrySituation);
            Assert.AreEqual(MStabModelType.Bishop, parameters.Model);

            Assert.AreEqual(FailureMechanismSystemType.StabilityInside, dry.FailureMechanismSystemType);
            Assert.AreEqual(MStabModelType.UpliftVan, dry.StabilityModelType);
            Assert.AreEqual(MStabModelType.UpliftVan, dryParameters.Model);
            Assert.AreEqual("soils.mdb", dryParameters.SoilDatabaseName);
            Assert.AreEqual("Dik(D13)_Loc(L1)_Mdl(UpliftVan).sti", dryParameters.ProjectFileName);
            Assert.AreEqual(SoilGeometryType.SoilGeometry1D, dryParameters.GeometryCreationOptions.SoilGeometryType);
            Assert.IsNull(dryParameters.GeometryCreationOptions.SoilGeometry2DFilename);
            Assert.AreEqual("Clay", dryParameters.GeometryCreationOptions.MaterialForDike);
            Assert.AreEqual("Sand", dryParameters.GeometryCreationOptions.MaterialForShoulder);
            Assert.AreEqual(-5, dryParameters.GeometryCreationOptions.XOffsetSoilGeometry2DOrigin);
            Assert.AreSame(location, dry.FailureMechanismeParamatersMStab.Location);
            Assert.AreSame(profile, dry.FailureMechanismeParamatersMStab.SoilProfile);
        }

        /// <summary>
        /// A 2D geometry is found in the location's map of 2D geometries.
        /// </summary>
        [Test]
        public void A2DGeometryIsTakenFromTheLocationsMap()
        {
            var location = new Location("L1") { MapForSoilGeometries2D = "geometries" };
            var specification = new StabilityCalculation().GetSpecification("D13", "soils.mdb", location, new SoilGeometry(null, "g.sti"),
                MStabModelType.Bishop, LoadSituation.FloodAndWind, DikeDrySensitivity.None, HydraulicShortcutType.NoBure, new MStabParameters());

            var options = specification.FailureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions;
            Assert.AreEqual(SoilGeometryType.SoilGeometry2D, options.SoilGeometryType);
            StringAssert.EndsWith(Path.Combine("geometries", "g.sti"), options.SoilGeometry2DFilename);
            Assert.IsTrue(Path.IsPathRooted(options.SoilGeometry2DFilename));
            Assert.IsNull(specification.FailureMechanismeParamatersMStab.SoilProfile);
        }
    }
}
