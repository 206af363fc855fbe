using System.Linq;
using System.Reflection;
using DevExpress.XtraGrid.Views.Grid;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Tests.StandardForms
{
    /// <summary>
    /// A table as Tables > Locations shows the locations of a dike.
    /// </summary>
    [TestFixture]
    public class TableHeaderTests
    {
        /// <summary>
        /// The header of a column with a unit reads label and unit ("X", "[m]" on its second line),
        /// and after the length unit is set to km and the controls are refreshed, "X" and "[km]".
        /// </summary>
        [Test]
        public void HeaderOfColumnWithUnitShowsLabelAndUnitAndFollowsTheUnit()
        {
            var units = KnownUnits.Units;
            var former = units.Length;
            using (var tables = new DynamicTableControl())
            {
                var table = tables.RegisterTable<Dike, Location>(d => d.Locations);
                try
                {
                    units.Length = GeometryLengthUnit.m;
                    var dike = new Dike();
                    dike.Locations.Add(new Location("DK010") { XRd = 5000 });
                    tables.AssignObject(dike);
                    var view = (GridView)table.GridControl.Views[0];
                    var x = view.Columns.First(c => ((PropertyInfo)c.Tag).Name == nameof(Location.XRd));
                    Assert.AreEqual("X\n[m]", x.Caption);

                    units.Length = GeometryLengthUnit.km;
                    BindSupport.UpdateAll();
                    Assert.AreEqual("X\n[km]", x.Caption);
                }
                finally
                {
                    // The bindings are static: unbound here, so later refreshes do not reach this table.
                    BindSupport.Unbind(table.GridControl);
                    BindSupport.Unbind(table);
                    units.Length = former;
                }
            }
        }
    }
}
