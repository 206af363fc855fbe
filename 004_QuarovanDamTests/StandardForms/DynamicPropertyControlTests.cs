using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using NUnit.Framework;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Dam.Tests.Standard;

namespace Quarovan.Dam.Tests.StandardForms
{
    [TestFixture]
    public class DynamicPropertyControlTests
    {
        /// <summary>
        /// A selection published with reaction None is only announced: the property panel keeps
        /// the object it shows (a selected location job stays when its location is announced).
        /// </summary>
        [Test]
        public void SelectionWithReactionNoneKeepsTheShownObject()
        {
            var shown = new Shown { Name = "location job" };
            using (var control = new DynamicPropertyControl())
            {
                DataEventPublisher.SelectionChanged(shown, PropertyEditorReactionType.Synced);
                DataEventPublisher.SelectionChanged(new Shown { Name = "location" }, PropertyEditorReactionType.None);

                Assert.AreSame(shown, control.SelectedObject);
            }
        }

        /// <summary>
        /// An object of a type without pages of its own is shown in the plain property grid; one of
        /// the same type selected next takes its place there, and an edit goes to that one only (a
        /// location's scenario row showed and edited the scenario shown before).
        /// </summary>
        [Test]
        public void SelectingAnotherObjectOfTheSameTypeShowsAndEditsThatOneOnly()
        {
            var first = new Shown { Name = "DK020" };
            var second = new Shown { Name = "DK010" };
            using (var control = new DynamicPropertyControl())
            {
                DataEventPublisher.SelectionChanged(first, PropertyEditorReactionType.Synced);
                DataEventPublisher.SelectionChanged(second, PropertyEditorReactionType.Synced);

                var grid = (GeoPropertyGrid)control.DefaultPropertyGrid;
                CollectionAssert.AreEqual(new[] { second }, grid.SelectedObjects);
                grid.SetCellValue(grid.GetRowByFieldName("Name"), 0, "edited");
                Assert.AreEqual("edited", second.Name);
                Assert.AreEqual("DK020", first.Name);
            }
        }

        /// <summary>
        /// A change raised on a worker thread for an object shown in an association tab refreshes
        /// that tab on the thread that made the control.
        /// </summary>
        [Test]
        public void ChangeOfAnAssociatedObjectOnAWorkerThreadIsShownOnTheControlsThread()
        {
            var owner = new Owner { Inner = new Shown { Name = "location" } };
            using (var control = new DynamicPropertyControl())
            {
                control.AddAssociationsForType<Owner>(o => o.Inner);
                control.SelectedObject = owner;
                control.DisplaySelectedObject();
                Assert.AreNotEqual(IntPtr.Zero, control.Handle);
                Thread shownOn = null;
                var tab = control.Controls.OfType<XtraTabControl>().Single().TabPages.SelectMany(p => p.Controls.OfType<PropertyControl>()).Single();
                tab.SelectedObjectSelector = value => { shownOn = Thread.CurrentThread; return value; };
                var shown = owner.Inner;
                owner.Inner = new Shown { Name = "other" };

                var worker = new Thread(() => DataEventPublisher.AfterChange(shown, nameof(Shown.Name)));
                worker.Start();
                while (!worker.Join(10))
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                Assert.AreSame(Thread.CurrentThread, shownOn);
            }
        }

        /// <summary>
        /// A property grid given no property order (null, as its documentation allows) keeps its
        /// rows as they are.
        /// </summary>
        [Test]
        public void PropertyGridTakesNoPropertyOrder()
        {
            using (var grid = new GeoPropertyGrid())
            {
                Assert.DoesNotThrow(() => grid.SetPropertyOrder(null));
            }
        }

        /// <summary>
        /// A radio group offering 0.5 and 1.5 selects the second choice for a value of 1.5 read
        /// from the data, a number equal to but not the same object as the offered one.
        /// </summary>
        [Test]
        public void RadioGroupSelectsTheChoiceEqualToTheValue()
        {
            using (var radioGroup = new RadioGroup())
            {
                var binding = new RadioGroupBinding(radioGroup);
                binding.SetDomain(new object[] { 0.5, 1.5 });
                binding.SetValue(1.5);

                Assert.AreEqual(1, radioGroup.SelectedIndex);
            }
        }

        /// <summary>
        /// A date editor showing a date is cleared when its nullable date property has no value.
        /// </summary>
        [Test]
        public void DateEditorIsClearedForADateWithoutValue()
        {
            using (var dateEdit = new DateEdit())
            {
                var binding = new DateEditBinding(dateEdit);
                binding.SetValue(new DateTime(2024, 3, 1));
                binding.SetValue(null);

                Assert.IsNull(dateEdit.EditValue);
            }
        }

        /// <summary>
        /// A spin editor bound to a float shows a NaN value as empty, and a double below the
        /// smallest decimal as that smallest decimal.
        /// </summary>
        [Test]
        public void SpinEditorShowsFloatNaNAndLargeNegativeDouble()
        {
            using (var spinEdit = new SpinEdit())
            {
                var binding = new SpinEditBinding(spinEdit);
                binding.Initialize(PropertyInfoSupport.GetPropertyInfo(typeof(Part), nameof(Part.Ratio)));
                binding.SetValue(float.NaN, null);
                Assert.IsNull(spinEdit.EditValue);

                binding.SetValue(-1e30, null);
                Assert.AreEqual(decimal.MinValue, spinEdit.Value);
            }
        }

        /// <summary>
        /// A button editor bound to a text property reports typed text as a change, so the edit
        /// is written to the data.
        /// </summary>
        [Test]
        public void ButtonEditorBoundToTextReportsTypedText()
        {
            using (var buttonEdit = new ButtonEdit())
            {
                var binding = new ButtonEditBinding(buttonEdit);
                binding.Initialize(PropertyInfoSupport.GetPropertyInfo(typeof(Shown), nameof(Shown.Name)));
                var reported = false;
                binding.ValueChanged += (sender, e) => reported = true;
                buttonEdit.Text = "DK010";

                Assert.IsTrue(reported);
            }
        }

        /// <summary>
        /// With only panel 1 shown, hiding it and then showing panel 2 shows panel 2 alone.
        /// </summary>
        [Test]
        public void ShowingPanel2AfterHidingTheOnlyPanel1ShowsPanel2Alone()
        {
            using (var split = new SplitContainerControl { PanelVisibility = SplitPanelVisibility.Panel1 })
            {
                var panel1 = new SplitGroupPanelBinding(split.Panel1);
                var panel2 = new SplitGroupPanelBinding(split.Panel2);
                panel1.SetVisible(false);
                panel2.SetVisible(true);

                Assert.AreEqual(SplitPanelVisibility.Panel2, split.PanelVisibility);
            }
        }

        /// <summary>
        /// A report of an object whose sub-object and list are not set is made: the sub-object's
        /// properties are left out and the table shows "No data".
        /// </summary>
        [Test]
        public void ReportOfAnObjectWithoutSubObjectAndListIsMade()
        {
            About.IgnoreAssemblyErrors = true;
            var report = new Report();
            report.Add(ReportItemType.SubPropertyList, typeof(Part), nameof(Part.Inner));
            report.Add(ReportItemType.Table, typeof(Part), nameof(Part.Items));

            Assert.DoesNotThrow(() => report.CreateDocument(new Part()));
        }

        /// <summary>
        /// In delayed mode, with no invoke control set, a change notice queued while no edit is
        /// pending is handled when the timer ticks.
        /// </summary>
        [Test]
        public void DelayedChangeNoticeWithoutPendingEditIsHandledOnTheTimer()
        {
            var invokeControl = BindSupport.InvokeControl;
            BindSupport.InvokeControl = null;
            BindSupport.Delayed = true;
            try
            {
                DataEventPublisher.Changed(new Shown { Name = "location" });
                AssertTimerTicksWithoutException();
            }
            finally
            {
                BindSupport.Delayed = false;
                BindSupport.InvokeControl = invokeControl;
            }
        }

        /// <summary>
        /// Editing the values of selected cells of a color column that are all red, confirmed
        /// without picking a color, leaves them red.
        /// </summary>
        [Test]
        public void EditingRedColorCellsWithoutPickingAColorKeepsThemRed()
        {
            var rows = new List<Paint> { new Paint { Fill = Color.Red }, new Paint { Fill = Color.Red } };
            using (var grid = new GridControl())
            {
                var view = new GridView(grid);
                var column = view.Columns.AddVisible(nameof(Paint.Fill));
                column.ColumnEdit = new RepositoryItemColorEdit();
                column.Tag = PropertyInfoSupport.GetPropertyInfo(typeof(Paint), nameof(Paint.Fill));
                grid.DataSource = rows;
                view.SelectAll();
                var editObject = new EditObject();
                editObject.SetGridView(view);
                editObject.Initialize();
                editObject.AssignValue();

                Assert.AreEqual(new[] { Color.Red, Color.Red }, rows.Select(r => r.Fill));
            }
        }

        /// <summary>
        /// A length typed as text into an editor bound to a float property is stored in meters:
        /// 150 typed with centimeters as the user's unit stores 1.5.
        /// </summary>
        [Test]
        public void LengthTypedAsTextIsStoredInMeters()
        {
            UnitsTest.WithUserUnit(UnitType.Length, GeometryLengthUnit.cm, () =>
            {
                var measure = new Measure();
                using (var parent = new UserControl())
                using (var textEdit = new TextEdit())
                {
                    parent.Controls.Add(textEdit);
                    var bypass = BindSupport.BypassTimerForUnitTest;
                    BindSupport.BypassTimerForUnitTest = true;
                    try
                    {
                        BindSupport.Bind(parent, textEdit, typeof(Measure), nameof(Measure.Depth));
                        BindSupport.Assign(parent, measure);
                        textEdit.Text = "150";
                    }
                    finally
                    {
                        BindSupport.BypassTimerForUnitTest = bypass;
                        BindSupport.Unbind(textEdit);
                    }
                }

                Assert.AreEqual(1.5f, measure.Depth, 1e-6f);
            });
        }

        /// <summary>
        /// A numeric cell of a property without a format shows three decimals, as its default
        /// format says.
        /// </summary>
        [Test]
        public void NumberWithoutFormatIsShownWithThreeDecimals()
        {
            var item = new GeoRepositoryTextEdit();
            item.SetPropertyValues(typeof(Measure), nameof(Measure.Level));

            Assert.AreEqual(1.5.ToString("F3"), item.GetDisplayText(1.5));
        }

        /// <summary>
        /// An editor unbound while its typed text waits for the timer leaves nothing behind: the
        /// timer's tick that follows passes.
        /// </summary>
        [Test]
        public void UnbindingAnEditorWithAQueuedEditLeavesNothingForTheTimer()
        {
            var invokeControl = BindSupport.InvokeControl;
            using (var parent = new UserControl())
            using (var buttonEdit = new ButtonEdit())
            {
                parent.Controls.Add(buttonEdit);
                Assert.AreNotEqual(IntPtr.Zero, parent.Handle);
                BindSupport.InvokeControl = parent;
                try
                {
                    BindSupport.Bind(parent, buttonEdit, typeof(Shown), nameof(Shown.Name));
                    BindSupport.Assign(parent, new Shown { Name = "DK010" });
                    buttonEdit.Text = "DK020";
                    BindSupport.Unbind(buttonEdit);

                    AssertTimerTicksWithoutException();
                }
                finally
                {
                    BindSupport.InvokeControl = invokeControl;
                }
            }
        }

        /// <summary>
        /// The selection of a list whose list box is not bound can be passed on to another
        /// control.
        /// </summary>
        [Test]
        public void SelectionOfAListWithoutBoundListBoxIsBound()
        {
            using (var list = new ListViewControl())
            using (var target = new UserControl())
            {
                Assert.DoesNotThrow(() => BindSupport.BindSelection(list, target));
            }
        }

        public class Shown
        {
            public string Name { get; set; }
        }

        public class Owner
        {
            public Shown Inner { get; set; }
        }

        public class Paint
        {
            public Color Fill { get; set; }
        }

        public class Measure
        {
            public double Level { get; set; }
            [Unit(UnitType.Length)]
            public float Depth { get; set; }
        }

        public class Part
        {
            public float Ratio { get; set; }
            public Part Inner { get; set; }
            public List<Part> Items { get; set; }
        }

        /// <summary>
        /// Pumps the message loop for 1.5 s, so BindSupport's timer ticks, and asserts that nothing throws.
        /// </summary>
        private static void AssertTimerTicksWithoutException()
        {
            var end = DateTime.Now.AddSeconds(1.5);
            Assert.DoesNotThrow(() =>
            {
                while (DateTime.Now < end)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(10);
                }
            });
        }
    }
}
