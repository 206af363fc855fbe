/*
 * Binds a chain of properties, such as Customer.Address.City, as one property. Reads walk the
 * chain from the root object; writes walk to the last parent and set the final member there.
 * Reflection metadata such as type, accessors and attributes comes from finalProperty, which wraps
 * the last step, while DeclaringType comes from the first step. Label, format, unit, impact and
 * enablement queries first find the last parent with GetDirectParent and then ask finalProperty
 * about it. A null or mismatched intermediate object ends a walk early, giving null or false, or
 * skipping the write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Reflection
{
    public class PathPropertyInfo : BindPropertyInfo
    {
        /// <summary>
        /// Wrapper of the last step, to which metadata and per-object queries are delegated.
        /// </summary>
        private readonly BindPropertyInfo finalProperty;
        /// <summary>
        /// Steps ordered from the root outward; it needs at least one element, because the
        /// constructor indexes the last one.
        /// </summary>
        private readonly BindPropertyInfo[] path;

        public PathPropertyInfo( params BindPropertyInfo[] path )
            : base( path[path.Length - 1] )
        {
            this.path = path;
            finalProperty = new BindPropertyInfo( path[path.Length - 1] );
        }

        public override PropertyAttributes Attributes => finalProperty.Attributes;

        public override Type FinalDeclaringType => finalProperty.DeclaringType;

        public override bool CanRead => finalProperty.CanRead;

        public override bool CanWrite => finalProperty.CanWrite;

        public override Type PropertyType => finalProperty.PropertyType;

        /// <summary>
        /// This is the root step's declaring type, whereas FinalDeclaringType is the last step's.
        /// </summary>
        public override Type DeclaringType => path[0].DeclaringType;

        public override string Name
        {
            get
            {
                // Step names are joined with dots: steps Customer, Address and City give
                // "Customer.Address.City", and a single step gives just its own name.
                var name = new StringBuilder();
                for ( var i = 0; i < path.Length; i++ )
                {
                    name.Append( path[i].Name );
                    if ( i < path.Length - 1 )
                    {
                        name.Append( '.' );
                    }
                }
                return name.ToString();
            }
        }

        public override Type ReflectedType => finalProperty.ReflectedType;

        /// <summary>
        /// Prepends propertyInfo to subMember and flattens a nested PathPropertyInfo into its
        /// steps, so Order followed by the path Customer.Address gives three steps rather than a
        /// path inside a path.
        /// </summary>
        public static PathPropertyInfo GetPathPropertyInfo( PropertyInfo propertyInfo, BindPropertyInfo subMember )
        {
            var path = new List<BindPropertyInfo>();
            path.Add( new BindPropertyInfo( propertyInfo ) );
            if ( subMember is PathPropertyInfo )
            {
                path.AddRange( ( (PathPropertyInfo)subMember ).path );
            }
            else
            {
                path.Add( subMember );
            }
            return new PathPropertyInfo( path.ToArray() );
        }

        public override MethodInfo[] GetAccessors( bool nonPublic )
        {
            return finalProperty.GetAccessors( nonPublic );
        }

        public override MethodInfo GetGetMethod( bool nonPublic )
        {
            return finalProperty.GetGetMethod( nonPublic );
        }

        public override ParameterInfo[] GetIndexParameters()
        {
            return finalProperty.GetIndexParameters();
        }

        public override MethodInfo GetSetMethod( bool nonPublic )
        {
            return finalProperty.GetSetMethod( nonPublic );
        }

        public override object GetDirectParent( object value )
        {
            if ( value == null )
            {
                return null;
            }
            // Walks every step but the last, and each value must be an instance of that step's
            // declaring type or the result is null; with a single step, the input itself is the
            // parent.
            for ( var i = 0; i < path.Length - 1; i++ )
            {
                if ( path[i].DeclaringType.IsInstanceOfType( value ) )
                {
                    value = path[i].GetValue( value, null );
                }
                else
                {
                    return null;
                }
                if ( value == null )
                {
                    return null;
                }
            }
            return value;
        }

        public override string GetDirectParentPropertyName()
        {
            return finalProperty.Name;
        }

        public override object GetValue( object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture )
        {
            // A null reached partway through returns null; the same invoke arguments, including
            // index, are passed to every step.
            for ( var i = 0; i < path.Length; i++ )
            {
                if ( obj == null )
                {
                    return null;
                }

                obj = path[i].GetValue( obj, invokeAttr, binder, index, culture );
            }
            return obj;
        }

        public override void SetValue( object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture )
        {
            // Walks to the last parent without the declaring-type checks used in GetDirectParent,
            // and drops the write when an intermediate value is null; with a single step, obj
            // itself is written.
            for ( var i = 0; i < path.Length - 1; i++ )
            {
                obj = path[i].GetValue( obj, invokeAttr, binder, index, culture );
                if ( obj == null )
                {
                    return;
                }
            }
            finalProperty.SetValue( obj, value, invokeAttr, binder, index, culture );
        }

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter", Justification = "To stay backward compatible with the base class")]
        public override object[] GetCustomAttributes( Type attributeType, bool inherit )
        {
            return finalProperty.GetCustomAttributes( attributeType, inherit );
        }

        public override object[] GetCustomAttributes( bool inherit )
        {
            return finalProperty.GetCustomAttributes( inherit );
        }

        public override bool IsDefined( Type attributeType, bool inherit )
        {
            return finalProperty.IsDefined( attributeType, inherit );
        }

        public override ParameterInfo[] GetParameters()
        {
            return finalProperty.GetParameters();
        }

        public override object Invoke( object source, object[] parameters )
        {
            // The call goes to the last parent, not to the root object.
            return finalProperty.Invoke( GetDirectParent( source ), parameters );
        }

        public override bool IsVisible( object source )
        {
            // A plain object instance counts as visible without walking the chain.
            if ( ( source != null ) && ( source.GetType() == typeof(object) ) )
            {
                return true;
            }
            
            var obj = source;
            for ( var i = 0; i < path.Length; i++ )
            {
                if ( obj == null )
                {
                    return false;
                }
                // Each step must be visible on the object reached so far and must match its
                // declaring type; a null at any step makes the whole path invisible.
                if ( !path[i].IsVisible( obj ) )
                {
                    return false;
                }
                if ( path[i].DeclaringType.IsInstanceOfType( obj ) )
                {
                    obj = path[i].GetValue( obj, null );
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Like the label, description, format, impact and unit queries, this resolves the last
        /// parent and asks finalProperty; a broken chain passes null on to it.
        /// </summary>
        public override bool IsEnabled( object source )
        {
            return finalProperty.IsEnabled( GetDirectParent( source ) );
        }

        public override string GetLabel( object source )
        {
            return finalProperty.GetLabel( GetDirectParent( source ) );
        }

        public override string GetDescription( object source )
        {
            return finalProperty.GetDescription( GetDirectParent( source ) );
        }

        public override string GetFormat( object source )
        {
            return finalProperty.GetFormat( GetDirectParent( source ) );
        }

        public override Impact GetImpact( object source )
        {
            return finalProperty.GetImpact( GetDirectParent( source ) );
        }

        public override UnitType GetUnit( object source )
        {
            return finalProperty.GetUnit( GetDirectParent( source ) );
        }

        public override Image GetImage()
        {
            // The image does not depend on any object, so it comes straight from the last step.
            return finalProperty.GetImage();
        }

        public override bool Contains( object owner, object source )
        {
            var obj = owner;
            for ( var i = 0; i < path.Length; i++ )
            {
                if ( obj == null )
                {
                    return false;
                }
                // Returns true as soon as any step reports containing source for the object
                // reached so far; a null, a type mismatch or the end of the chain returns false.
                if ( path[i].Contains( obj, source ) )
                {
                    return true;
                }
                if ( path[i].DeclaringType.IsInstanceOfType( obj ) )
                {
                    obj = path[i].GetValue( obj, null );
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
    }
}
