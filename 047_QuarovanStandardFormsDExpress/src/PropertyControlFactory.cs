/*
 * Builds a PropertyControl for a data type by reflecting over its properties and action methods. A
 * static entry point creates a private instance, and its constructor resolves which members to
 * include. BuildControl then creates the empty PropertyControl and builds one GroupControl per
 * category or container property. It fills each group with sub controls from per-type factories
 * bound against the PropertyControl, stacks the groups, pops them into the PropertyControl and
 * renumbers the tab order. Groups and fields are docked to the top, so members are added in
 * reverse to end up in sorted order from top to bottom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using System.Collections.Specialized;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The PropertyControlFactory is responsible for converting a certain input object into a PropertyControl based on the observed properties and methods.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PropertyControlFactory<T>
    {
        /// <summary>
        /// Group caption and name used when a member's category is null or empty.
        /// </summary>
        private const string GeneralCategoryName = "General";

        /// <summary>
        /// Type being reflected; equals T except when built through GetPropertyControlForType,
        /// where T is object.
        /// </summary>
        private readonly Type dataObjectType;
        /// <summary>
        /// Computed once; domain properties get the combo box factory only when the data type
        /// implements IDomain.
        /// </summary>
        private readonly bool hasIDomain;
        /// <summary>
        /// Created by BuildControl and passed as parent component to every sub control factory, so
        /// it must exist before any field control is built.
        /// </summary>
        private PropertyControl propertyControl;

        /// <summary>
        /// Uses typeof(T) as the reflected type; null member lists mean all browsable members are
        /// taken.
        /// </summary>
        private PropertyControlFactory(IEnumerable<Expression<Func<T, object>>> includedProperties = null,
                                       IEnumerable<Expression<Action<T>>> includedMethods = null)
            : this(typeof(T), includedProperties, includedMethods) {}

        /// <summary>
        /// Fixed factories for actions and domain properties, plus the two fallbacks used when no
        /// factory is registered for a property type.
        /// </summary>
        private readonly IActionSubControlFactory<Control> ActionSubControlFactory = new ActionSubControlFactory();
        private readonly IPropertySubControlFactory<Control> ComboBoxSubControlFactory = new SubControlFactoryForDomainProperty();
        private readonly IPropertySubControlFactory<Control> ObjectAsLinkSubControlFactory = new SubControlFactoryForLinkedObject();
        private readonly IPropertySubControlFactory<Control> ObjectAsTextSubControlFactory = new SubControlFactoryForString();
        /// <summary>
        /// Holds the groups in category order until FillPropertyControl pops them in reverse.
        /// </summary>
        private readonly Stack<Control> groupControls = new Stack<Control>();
        private readonly List<MethodInfo> includedMethods = new List<MethodInfo>();
        private readonly List<PropertyInfo> includedProperties = new List<PropertyInfo>();
        
        /// <summary>
        /// Field initializers have already run here, so the member lists exist when the Initialize
        /// methods fill them.
        /// </summary>
        private PropertyControlFactory(Type typeOverride,
            IEnumerable<Expression<Func<T, object>>> includedProperties = null,
            IEnumerable<Expression<Action<T>>> includedMethods = null)
        {
            dataObjectType = typeOverride;
            hasIDomain = typeof(IDomain).IsAssignableFrom(dataObjectType);
            
            InitializeIncludedProperties(includedProperties);
            InitializeIncludedMethods(includedMethods);
        }
        
        /// <summary>
        /// Gets the PropertyControl using a custom selector
        /// </summary>
        /// <param name="selector">The selector to use</param>
        /// <param name="includedProperties">The included properties</param>
        /// <returns>The PropertyControl</returns>
        public static PropertyControl GetPropertyControlUsingCustomSelector(Func<object, object> selector, 
                                                                            params Expression<Func<T, object>>[] includedProperties)
        {
            // Builds the control as usual and then stores the selector on it; this factory never
            // calls the selector itself.
            var deltaPropertyControl = GetPropertyControl(includedProperties);
            deltaPropertyControl.SelectedObjectSelector = selector;
            return deltaPropertyControl;
        }

        /// <summary>
        /// Gets the PropertyControl for the included properties
        /// </summary>
        /// <param name="includedProperties">The properties to include</param>
        /// <returns>The PropertyControl</returns>
        public static PropertyControl GetPropertyControl(params Expression<Func<T, object>>[] includedProperties)
        {
            // Null methods means every browsable, linkable action of the type is shown next to the
            // selected properties.
            return GetPropertyControl(includedProperties, null);
        }

        /// <summary>
        /// Gets the PropertyControl for the properties and includedMethods
        /// </summary>
        /// <param name="includedProperties">The properties to include</param>
        /// <param name="includedMethods">The methods to include</param>
        /// <returns>The PropertyControl</returns>
        public static PropertyControl GetPropertyControl(Expression<Func<T, object>>[] includedProperties, 
            Expression<Action<T>>[] includedMethods)
        {
            var propertyControlFactory = new PropertyControlFactory<T>(includedProperties, includedMethods);
            return propertyControlFactory.BuildControl();
        }
        
        /// <summary>
        /// Gets a PropertyControl for a given type
        /// </summary>
        /// <param name="type">The type</param>
        /// <returns>A PropertyControl for the</returns>
        public static PropertyControl GetPropertyControlForType(Type type)
        {
            // Runs with T as object and no expressions, so all browsable properties and browsable,
            // linkable actions of the given type are shown.
            var propertyControlFactory = new PropertyControlFactory<object>(type);
            return propertyControlFactory.BuildControl();
        }
        
        private void InitializeIncludedProperties(IEnumerable<Expression<Func<T, object>>> properties)
        {
            includedProperties.Clear();

            // An empty array counts as no selection, so a params call without arguments shows all
            // browsable properties.
            var hasProperties = properties != null && properties.Any();
            // Selector expressions are reduced to member names, e.g. x => x.Length gives "Length",
            // which are looked up on dataObjectType.
            var selectedProperties = hasProperties
                                         ? dataObjectType.GetProperties(properties.
                                                                          Select(StaticReflection.GetMemberName).
                                                                          ToArray())
                                         : dataObjectType.GetPropertiesSortedByPropertyOrderAttribute();

            if (!hasProperties)
            {
                // Only the unfiltered list is trimmed: non-browsable properties and the indexer,
                // which C# names Item by default, are dropped; explicitly selected properties stay
                // even if not browsable.
                selectedProperties = selectedProperties.Where(pi => pi.IsBrowsable() && pi.Name != "Item").ToList();
            }

            includedProperties.AddRange(selectedProperties);
        }

        private void InitializeIncludedMethods(IEnumerable<Expression<Action<T>>> methods)
        {
            includedMethods.Clear();

            // Methods always come from the attribute-sorted action list, so an explicit selection
            // keeps that order rather than the argument order, and names without a matching action
            // are ignored.
            var sortedActions = dataObjectType.GetActionsSortedByPropertyOrderAttribute();
            var methodNames = methods?.Select(StaticReflection.GetMemberName).ToList();
            // Null is tested first, so methodNames is never dereferenced when no methods were
            // passed.
            var methodsEmpty = methods == null || !methodNames.Any();

            IEnumerable<MethodInfo> selectedMethods = !methodsEmpty
                                                          ? sortedActions.Where(pi => methodNames.Contains(pi.Name))
                                                          : sortedActions;
            if (methodsEmpty)
            {
                // Without an explicit selection only browsable and linkable actions remain.
                selectedMethods = selectedMethods.Where(mi => mi.IsBrowsable() && mi.IsLinkable());
            }

            includedMethods.AddRange(selectedMethods);
        }

        private PropertyControl BuildControl()
        {
            // Order matters: the PropertyControl must exist before field controls bind to it, and
            // the groups must be stacked before FillPropertyControl empties the stack.
            propertyControl = BuildPropertyControlBase(dataObjectType.Name);

            BuildGroupControlStack();

            FillPropertyControl();
            FixTabOrder();

            return propertyControl;
        }

        private void FixTabOrder()
        {
            // Only direct GroupControl children are renumbered; with no groups the tab order is
            // left untouched.
            var childrenControls = propertyControl.Controls.OfType<GroupControl>().ToList();
            if (!childrenControls.Any())
            {
                return;
            }

            // Controls holds the groups in the order they were added. Example: groups A, B, C are
            // pushed in that order, popped and added as C, B, A, so after reversing A gets
            // TabIndex 0, B 1 and C 2.
            childrenControls.Reverse();
            var groupIndex = 0;
            foreach (var groupControl in childrenControls)
            {
                groupControl.TabIndex = groupIndex++;
                // Groups are not tab stops themselves; focus moves through their fields.
                groupControl.TabStop = false;
                var controlIndex = 0;
                // Fields were added in reverse for top docking, so reversing numbers them from the
                // top field down, restarting at 0 in each group.
                foreach (var panelControl in groupControl.Controls.OfType<Control>().Reverse())
                {
                    panelControl.TabIndex = controlIndex++;
                }
            }
        }

        private static List<TU> SortMembersByCategoryAndOrder<TU>(List<TU> methods) where TU : MemberInfo
        {
            if (!methods.Any())
            {
                return methods;
            }

            // Sorts by primary order, then secondary order, then category, then name, so members
            // with equal orders fall back to category and then name.
            return methods.OrderBy(m => m.GetPrimaryPropertyOrder())
                          .ThenBy(m => m.GetSecondaryPropertyOrder())
                          .ThenBy(m => m.GetCategory())
                          .ThenBy(propertyInfo => propertyInfo.Name).ToList();
        }

        private IEnumerable<MemberInfo> GetAllIncludedMembers(bool reversed)
        {
            // IsDefined with inherit false only sees a CategoryAttribute declared directly on the
            // property.
            var hasCategories = includedProperties.Any(p => p.IsDefined(typeof(CategoryAttribute), false));

            // Union drops duplicates and keeps methods first, then properties, each in their
            // initialized order.
            var allIncludedProperties = includedMethods.Union(includedProperties.Cast<MemberInfo>()).ToList();
            // Members are re-sorted only when categories or methods are present; otherwise the
            // order from initialization is kept.
            if (hasCategories || includedMethods.Count > 0)
            {
                allIncludedProperties = SortMembersByCategoryAndOrder(allIncludedProperties);
            }

            if (reversed)
            {
                // Reversed order is used when adding fields, since each new top-docked control
                // lands above the earlier ones.
                allIncludedProperties.Reverse();
            }
            return allIncludedProperties;
        }

        private OrderedDictionary BuildEmptyGroupControls()
        {
            // OrderedDictionary keeps the first-seen order of its keys, which becomes the group
            // order; keys are category names or container property names.
            var theGroupControls = new OrderedDictionary();
            foreach (var memberInfo in GetAllIncludedMembers(false))
            {
                // A container property gets its own group keyed by its name; a container attribute
                // on a method is rejected.
                if (memberInfo.IsContainer())
                {
                    var propertyInfo = memberInfo as PropertyInfo;
                    if (propertyInfo == null)
                    {
                        throw new ArgumentException($"Container attribute set on non-property field \"{memberInfo.Name}\"");
                    }
                    var subGroupControl = BuildContainerControl(propertyInfo);
                    // Add throws if the key already exists, e.g. a second container with the same
                    // name or an earlier category with that name.
                    theGroupControls.Add(memberInfo.Name, subGroupControl);
                }
                else
                {
                    var category = memberInfo.GetCategory();
                    // Each category gets one group, created when its first member is met.
                    if (!theGroupControls.Contains(category))
                    {
                        theGroupControls.Add(category, CreateTranslatedGroupControl(category));
                    }
                }
            }
            
            // See if any other categories for visual elements exist and add
            foreach (var category in
                     includedMethods.Select(method => method.GetCategory())
                                    .Where(category => !theGroupControls.Contains(category)))
            {
                theGroupControls.Add(category, CreateTranslatedGroupControl(category));
            }

            return theGroupControls;
        }

        private OrderedDictionary BuildGroupControls()
        {
            var theGroupControls = BuildEmptyGroupControls();

            // Add all the visual elements up in the group control
            foreach (var memberInfo in GetAllIncludedMembers(true).Where(x => !x.IsContainer()))
            {
                // Containers are skipped because BuildContainerControl already filled them; every
                // other member goes into the group of its category.
                var category = memberInfo.GetCategory();
                if (!theGroupControls.Contains(category))
                {
                    // Guards the rule that BuildEmptyGroupControls registered every category.
                    throw new Exception($"expected to find a group control for category \"{category}\"");
                }
                var groupControl = (GroupControl)theGroupControls[category];
                var control = BuildControlForField(memberInfo);
                // A factory may return no control; such members are left out.
                if (control != null)
                {
                    groupControl.Controls.Add(control);
                }
            }

            return theGroupControls;
        }

        private void BuildGroupControlStack()
        {
            // With nothing to show, no groups are built and the PropertyControl stays empty.
            if (!includedProperties.Any() && !includedMethods.Any())
            {
                return;
            }
            groupControls.Clear();

            foreach (var groupControl in BuildGroupControls().Values.Cast<GroupControl>())
            {
                groupControl.RepairRightAnchoredControls();
                // Groups shrink to their contents only for IVisibleEnabled data types, and not
                // when a direct child grid adjusts its own height.
                if (typeof(IVisibleEnabled).IsAssignableFrom(dataObjectType) && !GridViewContainsAutoSizingGridControls(groupControl))
                {
                    groupControl.AdjustSizeToContents();
                }

                // Pushed in dictionary order, so the first category is popped last and added last.
                groupControls.Push(groupControl);
            }
        }

        private static bool GridViewContainsAutoSizingGridControls(Control gc)
        {
            // Only direct children are checked; a grid nested deeper is not found.
            foreach (var control in gc.Controls)
            {
                if (control is GridViewControl gridView && gridView.AdjustHeightToFit)
                {
                    return true;
                }
            }
            return false;
        }

        private Control BuildControlForField(MemberInfo memberInfo)
        {
            var propertyInfo = memberInfo as PropertyInfo;
            var methodInfo = memberInfo as MethodInfo;
            if (propertyInfo != null)
                return BuildControlForPropertyInfo(propertyInfo);
            if (methodInfo != null)
                return BuildControlForMethodInfo(methodInfo);
            throw new ArgumentException("property control factor can only build controls for PropertyInfo and MethodInfo members");
        }

        private Control BuildControlForMethodInfo(MethodInfo methodInfo)
        {
            // Binds against the PropertyControl, so BuildControl must have created it first.
            Control control = ActionSubControlFactory.CreateBoundControl(methodInfo, dataObjectType, propertyControl);
            control.Dock = DockStyle.Top;
            control.RepairRightAnchoredControls();
            return control;
        }

        private Control BuildControlForPropertyInfo(PropertyInfo propertyInfo)
        {
            // Uses the declaring type rather than dataObjectType: for a container's sub-property
            // this is the container's type, and for an inherited property it is the base class.
            var dataType = propertyInfo.DeclaringType;

            IPropertySubControlFactory<Control> subControlFactory;

            // Factory choice: domain properties of IDomain types get the combo box, doubles depend
            // on their format, and everything else is looked up by property type.
            if (hasIDomain && propertyInfo.IsDomain())
            {
                subControlFactory = ComboBoxSubControlFactory;
            }

            else if (propertyInfo.PropertyType == typeof(double) || propertyInfo.PropertyType == typeof(double?))
            {
                // If the format designates a nonfixed format (either in 'G' or in scientific 'E') then set a string editor with this specific format 
                // This is supposed to prevent the number editor from overruling the specific format
                var bindPropertyInfo = PropertyInfoSupport.GetPropertyInfo(dataType, propertyInfo.Name);
                // Example: format "G4" or "E3" selects the string editor, while "F2" selects the
                // factory registered for the double type.
                if (bindPropertyInfo.GetFormat().StartsWith("G") || bindPropertyInfo.GetFormat().StartsWith("E"))
                {
                    subControlFactory = RegisteredSubControlFactories.GetSubControlFactory(typeof(string));
                }
                else
                {
                    subControlFactory = RegisteredSubControlFactories.GetSubControlFactory(propertyInfo.PropertyType);
                }
            }

            else
            {
                subControlFactory = RegisteredSubControlFactories.GetSubControlFactory(propertyInfo.PropertyType);
            }

            // Without a registered factory, linkable properties get a link panel and all others a
            // text panel.
            subControlFactory ??= propertyInfo.IsLinkable() ? ObjectAsLinkSubControlFactory : ObjectAsTextSubControlFactory;

            var control = subControlFactory.CreateBoundControl(propertyInfo, dataType, propertyControl);

            control.Dock = DockStyle.Top;
            control.RepairRightAnchoredControls();
            
            // Properties without a setter or marked read-only are skipped by Tab.
            if (!propertyInfo.CanWrite || propertyInfo.IsReadOnly())
            {
                control.TabStop = false;
            }

            return control;
        }

        private GroupControl BuildContainerControl(PropertyInfo propertyInfo)
        {
            // Takes the browsable properties of the container's type and sorts them like the
            // top-level members.
            var propertyInfos =
                SortMembersByCategoryAndOrder(propertyInfo.PropertyType.GetPropertiesSortedByPropertyOrderAttribute().Where(
                    pi => pi.IsBrowsable()).ToList());

            // The group caption is the container property's name, translated against
            // dataObjectType.
            var groupControl = CreateTranslatedGroupControl(propertyInfo.Name);

            foreach (var subPropertyInfo in propertyInfos)
            {
                var control = BuildControlForPropertyInfo(subPropertyInfo);
                groupControl.Controls.Add(control);
            }

            return groupControl;
        }

        private void FillPropertyControl()
        {
            // Pops in reverse push order and adds each group top-docked, so the first category
            // ends up at the top.
            while (groupControls.Any())
            {
                var controlToDock = groupControls.Pop();
                SetDockStyle(controlToDock);
                propertyControl.Controls.Add(controlToDock);
            }

            // The PropertyControl itself is docked to the top of whatever parent it is placed in.
            SetDockStyle(propertyControl);

            FixDockOrder();
        }

        private void FixDockOrder()
        {
            // Declared before being assigned so the lambda can remove itself from Load after its
            // first run.
            EventHandler handler = null;
            handler = (sender, e) =>
                      {
                          var handleList = new List<IntPtr>();
                          if (sender is PropertyControl loadedPropertyControl)
                          {
                              // Reading Handle creates each group's window handle if it does not
                              // exist yet.
                              handleList.AddRange(loadedPropertyControl.Controls.OfType<GroupControl>().Select(childControl => childControl.Handle));
                              loadedPropertyControl.Load -= handler;
                          }
                      };

            propertyControl.Load += handler;
        }

        private static void SetDockStyle(Control control)
        {
            control.Dock = DockStyle.Top;
        }

        private static PropertyControl BuildPropertyControlBase(string name)
        {
            var theControl = new PropertyControl
            {
                Name = name,
                Text = name
            };
            return theControl;
        }

        private GroupControl CreateTranslatedGroupControl(string name)
        {
            // Null or empty names become "General"; the same text serves as name and caption.
            var text = string.IsNullOrEmpty(name) ? GeneralCategoryName : name;
            var control = new GroupControl
            {
                AutoSize = true, 
                Name = text,
                Padding = new Padding(3),
                Text = text
            };

            SetDockStyle(control);

            // Registers the group for translation under dataObjectType, also for container groups
            // of nested types.
            LocalizationSupport.RegisterAndTranslate(dataObjectType, control);
            return control;
        }
    }
}
