/*
 * Supplies the property list that TypeDescriptor-based consumers see for an IPropertyObject. With
 * an instance, only visible properties appear, and a list property is flattened so that each
 * IPropertyObject item adds its own visible properties under a numbered category. The result is
 * then sorted. Without an instance, every public property of the base type is described, unsorted.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

namespace Quarovan.Standard
{
    public class PropertyObjectDescriptor : CustomTypeDescriptor
    {
        #region Private members
        private IPropertyObject instance;
        /// <summary>
        /// The constructor always replaces this initial value.
        /// </summary>
        private Type baseType = typeof(IPropertyObject);
        #endregion

        #region Constructor
        public PropertyObjectDescriptor(Type baseType, IPropertyObject instance)
        {
            this.instance = instance;
            this.baseType = baseType;
        }
        #endregion

        #region CustomTypeDescriptor
        /// <summary>
        /// The attributes filter is not applied; the result depends only on the instance or the
        /// base type.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) 
        {
            ArrayList properties = new ArrayList();

            if (instance == null)
            {
                foreach (PropertyInfo propertyInfo in baseType.GetProperties())
                {
                    PropertyInfoDescriptor propertyInfoDescriptor = new PropertyInfoDescriptor(propertyInfo);
                    properties.Add(propertyInfoDescriptor);
                }
            }
            else
            {
                foreach (string property in instance.GetProperties())
                {
                    if (instance.IsVisible(property))
                    {
                        if (instance[property] is IList)
                        {
                            int index = 0;
                            foreach (Object listItem in (IList)(instance[property]))
                            {
                                // Items that are not IPropertyObject are skipped, and the list
                                // property itself gets no entry of its own.
                                if (listItem is IPropertyObject)
                                {
                                    String category = property;
                                    if (instance is IDescriptive)
                                    {
                                        category = ((IDescriptive)instance).GetName(property);
                                    }
                                    // Numbers are zero-padded to the digit count of the list size
                                    // so categories sort in order. Example: 12 items in Wheels
                                    // give "Wheels 01" to "Wheels 12"; 9 items give "Wheels 1" to
                                    // "Wheels 9". Only IPropertyObject items advance the counter.
                                    category = category + " " + (++index).ToString("D"+((IList)(instance[property])).Count.ToString().Length);
                                    IPropertyObject subInstance = (IPropertyObject)listItem;
                                    foreach (string subProperty in subInstance.GetProperties())
                                    {
                                        if (subInstance.IsVisible(subProperty))
                                        {
                                            // Each item property is bound to its item, so edits go
                                            // to that item rather than to the owner.
                                            SubPropertyDescriptor subPropertyDescriptor = new SubPropertyDescriptor(subInstance, subProperty, category);
                                            properties.Add(subPropertyDescriptor);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            SubPropertyDescriptor subPropertyDescriptor = new SubPropertyDescriptor(instance, property);
                            properties.Add(subPropertyDescriptor);
                        }
                    }
                }
            }
            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection((PropertyDescriptor[])properties.ToArray(typeof(PropertyDescriptor)));
            // Sorting is done by PropertyDescriptorComparer, which decides the final display
            // order. It compares SubPropertyDescriptors, which only the instance branch makes.
            if (instance != null)
            {
                propertyDescriptorCollection.Sort(new PropertyDescriptorComparer());
            }
            return propertyDescriptorCollection;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }
        #endregion
    }
}
