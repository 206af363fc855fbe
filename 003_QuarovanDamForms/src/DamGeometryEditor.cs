/*
 * Adds a failure-mechanism combo box, previous and next buttons, two static text items and an
 * edit-profile button to the main bar of the given geometry editor, and binds each item to a
 * DamSpatialEditorDecorator that wraps that editor's spatial editor. The bindings are made through
 * a private Panel, which is then assigned the decorator as its object. As an IDomain, the class
 * also answers value-list requests by property name, giving failure mechanism types only for
 * FailureMechanismType in a Dijkring project and null in every other case.
 */
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// DamGeometryEditor
    /// </summary>
    public class DamGeometryEditor : IDomain
    {
        /// <summary>
        /// Owns the bindings made in the constructor; in the shown code it is never added to a
        /// form.
        /// </summary>
        private readonly Panel panel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DamGeometryEditor"/> class.
        /// </summary>
        /// <param name="geometryEditor">The geometry editor.</param>
        public DamGeometryEditor(GeometryEditor geometryEditor)
        {
            panel = new Panel();
            var spatialEditorDecorator = new DamSpatialEditorDecorator(geometryEditor.SpatialEditor);

            // DisableTextEditor lets the user only pick from the list, not type a value.
            var repositoryItemComboBox = new RepositoryItemComboBox {TextEditStyle = TextEditStyles.DisableTextEditor};
            var failureMechanismTypeEditItem = new DevExpress.XtraBars.BarEditItem
            {
                Width = 150,
                Edit = repositoryItemComboBox,
            };

            var buttonPrevious = new DevExpress.XtraBars.BarButtonItem {Glyph = Standard.Forms.Properties.Resources.Previous};
            var buttonNext = new DevExpress.XtraBars.BarButtonItem {Glyph = Standard.Forms.Properties.Resources.Next};
            var staticItemProfileName = new DevExpress.XtraBars.BarStaticItem();
            var staticItemProbability = new DevExpress.XtraBars.BarStaticItem();

            var buttonEditProfile = new DevExpress.XtraBars.BarButtonItem
            {
                Glyph = Properties.Resources.pencil
            };

            geometryEditor.MainBar.AddItem(failureMechanismTypeEditItem);
            geometryEditor.MainBar.AddItem(buttonPrevious);
            geometryEditor.MainBar.AddItem(buttonNext);
            geometryEditor.MainBar.AddItem(staticItemProfileName);
            geometryEditor.MainBar.AddItem(staticItemProbability);
            geometryEditor.MainBar.AddItem(buttonEditProfile);

            // The lambdas name decorator members, so property items follow FailureMechanismType,
            // ProbabilityString, ProfileName and EditMode, while the two buttons are tied to the
            // Previous and Next methods.
            panel.Bind(failureMechanismTypeEditItem, spatialEditorDecorator,
                _ => _.FailureMechanismType);

            panel.Bind(buttonPrevious,spatialEditorDecorator, _ => _.Previous());
            panel.Bind(buttonNext,spatialEditorDecorator, _ => _.Next());

            panel.Bind(staticItemProfileName,spatialEditorDecorator, _ => _.ProbabilityString);
            panel.Bind(staticItemProbability,spatialEditorDecorator, _ => _.ProfileName);

            panel.Bind(buttonEditProfile,spatialEditorDecorator, _ => _.EditMode);

            // Assign comes after every Bind, so all items are already registered when the
            // decorator becomes the panel's object.
            panel.Assign(spatialEditorDecorator);
        }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <param name="property">The property.</param>
        public ICollection GetDomain(string property)
        {
            // The member name comes from a lambda, so the comparison still holds if the property
            // is renamed.
            if (property == Standard.Reflection.StaticReflection.GetMemberName<DamSpatialEditorDecorator>(_ => _.FailureMechanismType))
            {
                if (LocationJob.DamProjectType == DamProjectType.Dijkring)
                {
                    // Only the NoAdaption analysis type adds Uplift; any other analysis type gets
                    // Dsn and Heave.
                    if (DamProjectCalculationSpecification.SelectedAnalysisType == AnalysisType.NoAdaption)
                    {
                        return new[]
                        {
                            FailureMechanismSystemType.Dsn,
                            FailureMechanismSystemType.Uplift,
                            FailureMechanismSystemType.Heave
                        };
                    }

                    return new[]
                    {
                        FailureMechanismSystemType.Dsn,
                        FailureMechanismSystemType.Heave
                    };


                }
            }

            // Reached for any other property name and for any project type other than Dijkring.
            return null;
        }
    }
}
