/*
 * Describes one property binding (its kind, mapping object, owning component binding and parent)
 * and converts values from the property's data unit through UnitsManager. Setting PropertyInfo
 * registers its unit with UnitsManager, and setting Parent adds this object to that parent's
 * Bindings.
 */
using System;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms.DExpress
{
    class BindingInfo
    {
        BindPropertyInfo propertyInfo;
        BindingType bindingType;
        object mapping;
        ParentBindingInfo parent = null;
        ComponentBinding binding = null;

        public BindingInfo()
        {
        }

        public ComponentBinding Binding
        {
            get { return binding; }
            set { binding = value; }
        }

        public ParentBindingInfo Parent
        {
            get { return parent; }
            // Each assignment calls Add on the new parent's Bindings, so reassigning the same
            // parent adds this object again.
            set
            {
                parent = value;
                parent.Bindings.Add(this);
            }
        }

        public BindingType BindingType
        {
            get { return bindingType; }
            set { bindingType = value; }
        }

        public object Mapping
        {
            get { return mapping; }
            set { mapping = value; }
        }

        public BindPropertyInfo PropertyInfo
        {
            get
            {
                return propertyInfo;
            }
            set
            {
                propertyInfo = value;

                // Unit reads the field just assigned, so the assignment must come first;
                // UnitType.None is not registered.
                if(Unit != UnitType.None)
                {
                    UnitsManager.UseUnitType(Unit);
                }

            }
        }

        public UnitType Unit
        {
            get
            {
                return PropertyInfo.GetUnit(null); 
            }
        }

        public Enum DataUnit
        {
            get
            {
                return PropertyInfo.GetDataUnit(null);
            }
        }

        /// <summary>
        /// Both units are read from PropertyInfo on every call, so PropertyInfo must already be
        /// set.
        /// </summary>
        public double GetConvertedValue(double value)
        {
            return UnitsManager.GetUserValue(Unit, DataUnit, value);
        }
    }
}
