using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using NUnit.Framework;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Tests.GeotechnicsForms
{
    /// <summary>
    /// The material editor (the property panel of a soil) and the soil layer panel that holds it,
    /// shown in a window. Soils show the stability parameters, as the program selects them.
    /// </summary>
    [TestFixture]
    public class MaterialEditorTests
    {
        private Mechanism[] mechanisms;
        private bool publishStopped;
        private Form form;
        private Soil clay;

        [SetUp]
        public void SetUp()
        {
            mechanisms = Soil.Mechanisms;
            Soil.Mechanisms = new[] { Mechanism.Stability };
            publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            clay = new Soil { Name = "Clay", UseDefaultShearStrengthModel = false, ShearStrengthModel = ShearStrengthModel.CPhi, Cohesion = 5, FrictionAngle = 20 };
            form = new Form { Width = 400, Height = 900 };
        }

        [TearDown]
        public void TearDown()
        {
            // The bindings are static: unbound here, so later refreshes do not reach these panels.
            foreach (var control in AllControls(form))
            {
                BindSupport.Unbind(control);
            }
            form.Dispose();
            Soil.Mechanisms = mechanisms;
            DataEventPublisher.IsDataEventPublishStopped = publishStopped;
        }

        /// <summary>
        /// The editor shows the soil's cohesion (5) and name; typing 12.5 and "Loam" and leaving
        /// the editors changes the soil itself.
        /// </summary>
        [Test]
        public void EditInMaterialEditorReachesTheSoil()
        {
            var editor = Show(new MaterialEditorDialog());
            editor.SelectedObject = clay;

            var cohesion = Edit(editor, "CohesionValue");
            Assert.AreEqual(5.0, Convert.ToDouble(cohesion.EditValue), 1e-9);
            Assert.AreEqual("Clay", Edit(editor, "NameValue").EditValue);

            Type(cohesion, 12.5m);
            Type(Edit(editor, "NameValue"), "Loam");

            Assert.AreEqual(12.5, clay.Cohesion, 1e-9);
            Assert.AreEqual("Loam", clay.Name);
            Assert.AreEqual(20.0, clay.FrictionAngle, 1e-9, "the other parameters stay");
        }

        /// <summary>
        /// Cohesion belongs to the c-phi model: choosing the calculated Cu model on the soil (its own
        /// model, not the default one) hides its editor, the value is kept; without the stability
        /// mechanism selected it is hidden too.
        /// </summary>
        [Test]
        public void CohesionEditorFollowsShearStrengthModelAndMechanism()
        {
            var editor = Show(new MaterialEditorDialog());
            editor.SelectedObject = clay;
            Assert.IsTrue(Edit(editor, "CohesionValue").Visible);

            clay.ShearStrengthModel = ShearStrengthModel.CuCalculated;
            Assert.IsFalse(Edit(editor, "CohesionValue").Visible);
            Assert.AreEqual(5.0, clay.Cohesion, 1e-9);

            clay.ShearStrengthModel = ShearStrengthModel.CPhi;
            Soil.Mechanisms = new[] { Mechanism.Piping };
            editor.SelectedObject = clay;
            Assert.IsFalse(Edit(editor, "CohesionValue").Visible);
        }

        /// <summary>
        /// The layer panel edits the soil of the selected layer (a 1D layer, or the layer of a
        /// layer surface); when the layer gets another soil, its soil editor follows.
        /// </summary>
        [Test]
        public void LayerPanelEditsTheSoilOfTheLayer()
        {
            var profile = new SoilProfile1D();
            var layer = new SoilLayer1D(clay, 0);
            profile.Layers.Add(layer);
            profile.BottomLevel = -10;
            var sand = new Soil { Name = "Sand", UseDefaultShearStrengthModel = false, ShearStrengthModel = ShearStrengthModel.CPhi, Cohesion = 0 };
            // The program's soil list offers the soils a layer can take.
            var domainProvider = SoilLayer.DomainProvider;
            SoilLayer.DomainProvider = new SoilDomain(clay, sand);
            try
            {

            var panel = Show(new SoilLayerControl());
            panel.SelectedObject = layer;
            Assert.AreEqual("Clay", Edit(panel, "NameValue").EditValue);

            Type(Edit(panel, "CohesionValue"), 7m);
            Assert.AreEqual(7.0, clay.Cohesion, 1e-9);

            layer.Soil = sand;
            Assert.AreEqual("Sand", Edit(panel, "NameValue").EditValue);
            Type(Edit(panel, "CohesionValue"), 1.5m);
            Assert.AreEqual(1.5, sand.Cohesion, 1e-9);
            Assert.AreEqual(7.0, clay.Cohesion, 1e-9);
            }
            finally
            {
                SoilLayer.DomainProvider = domainProvider;
            }
        }

        private class SoilDomain : IDomain
        {
            private readonly Soil[] soils;

            public SoilDomain(params Soil[] soils)
            {
                this.soils = soils;
            }

            public ICollection GetDomain(string property) => soils;
        }

        private T Show<T>(T control) where T : Control
        {
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return control;
        }

        internal static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (var child in AllControls(control))
                {
                    yield return child;
                }
            }
        }

        private static BaseEdit Edit(Control parent, string name)
        {
            return (BaseEdit) parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// As the user does: a new value typed in the editor, then the focus leaves it.
        /// </summary>
        internal static void Type(BaseEdit edit, object value)
        {
            ((TextEdit) edit).MaskBox.Text = Convert.ToString(value);
            Leave(edit);
        }

        /// <summary>
        /// The focus leaves the editor.
        /// </summary>
        internal static void Leave(Control edit)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(edit, new object[] { EventArgs.Empty });
        }
    }
}
