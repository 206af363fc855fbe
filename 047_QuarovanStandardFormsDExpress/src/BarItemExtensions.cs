namespace Quarovan.Standard.Forms.DExpress
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Various extensions to the <see cref="BarEditItem"/>
    /// which can be used to create and bind DevExpress bar items.
    /// </summary>
    public static class BarItemExtensions
    {
        /// <summary>
        /// Creates and binds a bar item using the given <paramref name="repositoryItem"/>.
        /// </summary>
        /// <typeparam name="T">The type of the source object.</typeparam>
        /// <param name="bar">The bar to add the item to.</param>
        /// <param name="repositoryItem">The editor repository item to use.</param>
        /// <param name="parent">The parent of the bar item (used for design-time created components for instance).</param>
        /// <param name="propertyExpression">The property to assign the value to.</param>
        public static void CreateAndBindBarItem<T>(this BarLinksHolder bar, RepositoryItem repositoryItem,
            Component parent, Expression<Func<T, object>> propertyExpression)
        {
            // This overload always uses a width of 150.
            CreateAndBindBarItem(bar, repositoryItem, parent, propertyExpression, 150);
        }

        /// <summary>
        /// Creates and binds a bar item using the given <paramref name="repositoryItem" />.
        /// </summary>
        /// <typeparam name="T">The type of the source object.</typeparam>
        /// <param name="bar">The bar to add the item to.</param>
        /// <param name="repositoryItem">The editor repository item to use.</param>
        /// <param name="parent">The parent of the bar item (used for design-time created components for instance).</param>
        /// <param name="propertyExpression">The property to assign the value to.</param>
        /// <param name="width">The width.</param>
        public static void CreateAndBindBarItem<T>(this BarLinksHolder bar, RepositoryItem repositoryItem,
            Component parent, Expression<Func<T, object>> propertyExpression, int width)
        {
            // The repository item is assigned directly as the editor, so the same instance passed
            // to two calls is shared by both bar items.
            var barEditItem = new BarEditItem { Width = width, Edit = repositoryItem };

            // The item is added to the bar before binding, so it is already part of the bar if the
            // bind call throws.
            bar.AddItem(barEditItem);

            // The parent component is passed to the binder along with the property expression, and
            // the bound value is taken from the selected property of T.
            BindSupport.Bind(parent, barEditItem, propertyExpression);
        }

        /// <summary>
        /// Creates and binds a menu item.
        /// </summary>
        /// <typeparam name="T">The type of the source object.</typeparam>
        /// <param name="parentMenu">The parent menu.</param>
        /// <param name="component">The parent of the bar item (used for design-time created components for instance).</param>
        /// <param name="instance">The (menu) source.</param>
        /// <param name="expression">The expression to execute on button click.</param>
        /// <exception cref="System.ArgumentNullException">parentMenu</exception>
        public static void CreateAndBindMenuItem<T>(this BarSubItem parentMenu, Component component, T instance,
            Expression<Action<T>> expression)
        {
            // This overload always creates a new BarButtonItem. Callers who need a different item
            // type or preset properties use the overload that takes menuItem.
            CreateAndBindMenuItem(parentMenu, new BarButtonItem(), component, instance, expression);
        }

        /// <summary>
        /// Creates and binds a menu item.
        /// </summary>
        /// <typeparam name="T">The type of the source object.</typeparam>
        /// <param name="parentMenu">The parent menu.</param>
        /// <param name="menuItem">The menu bar button item.</param>
        /// <param name="component">The parent of the bar item (used for design-time created components for instance).</param>
        /// <param name="instance">The (menu) source.</param>
        /// <param name="expression">The expression to execute on button click.</param>
        /// <exception cref="System.ArgumentNullException">parentMenu
        /// or
        /// menuItem
        /// or
        /// expression</exception>
        public static void CreateAndBindMenuItem<T>(this BarSubItem parentMenu, BarItem menuItem, Component component,
            T instance, Expression<Action<T>> expression)
        {
            // All arguments are checked before anything is added, so a null argument leaves the
            // menu unchanged. The component and instance are not checked here.
            if (parentMenu == null)
            {
                throw new ArgumentNullException("parentMenu");
            }

            if (menuItem == null)
            {
                throw new ArgumentNullException("menuItem");
            }

            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            // The item is added to the menu before binding, so a failure in Bind or Assign leaves
            // it in the menu.
            parentMenu.AddItem(menuItem);

            // Binding attaches the action expression to the item. Assign then supplies the
            // instance it is invoked on, so the two calls are kept together in this order.
            BindSupport.Bind(component, menuItem, expression);
            BindSupport.Assign(component, instance);
        }
    }
}
