/*
 * Static registry that drives property handling during XML loading, using two handler lists and a
 * queue of deferred property assignments. Handlers are registered first and survive between loads
 * until Clear; Initialize then empties the queue and passes the file version to every handler.
 * While loading, SetPropertyValue queues target, property name and value, and Handle sends a value
 * straight to matching object handlers. HandleObjects finally replays each queued entry through
 * every matching upgrader and object handler, then lets each upgrader run Upgrade over the whole
 * object set.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard.IO.Xml
{
    internal static class XmlHandler
    {
        #region Fields

        // all the upgraders that handle property changes.
        private static readonly List<IXmlHandler> upgraders = new List<IXmlHandler>();

        // all the objects that are registered from the configuration.
        private static readonly List<IXmlHandler> xmlObjectHandlers = new List<IXmlHandler>();

        /// <summary>
        /// Filled by SetPropertyValue and read by HandleObjects, which does not empty it; only
        /// ClearRegisteredObjects (also called by Initialize) resets it, and Clear leaves it
        /// intact.
        /// </summary>
        private static readonly List<RegisteredXmlObject> registeredObjects = new List<RegisteredXmlObject>();

        #endregion

        /// <summary>
        /// Call before each load and after registering handlers: it drops entries queued by an
        /// earlier load, and handlers added later never receive this version.
        /// </summary>
        public static void Initialize(string fileVersion)
        {
            ClearRegisteredObjects();

            foreach (IXmlHandler upgrader in upgraders)
            {
                upgrader.SetVersion(fileVersion);
            }
            
            foreach (IXmlHandler xmlobjectHandler in xmlObjectHandlers)
            {
                xmlobjectHandler.SetVersion(fileVersion);
            }
        }

        /// <summary>
        /// Resets and clears the XmlHandler
        /// </summary>
        public static void Clear()
        {
            upgraders.Clear();
            xmlObjectHandlers.Clear();
        }

        public static void ClearRegisteredObjects()
        {
            registeredObjects.Clear();
        }

        public static void RegisterHandler(IXmlHandler upgrader)
        {
            // Unlike RegisterObjectHandler there is no duplicate check, so adding the same
            // upgrader twice makes it handle every matching entry twice.
            upgraders.Add(upgrader);
        }

        public static void RegisterObjectHandler(IXmlHandler handler)
        {
            // Contains uses Equals, so an already registered instance is not added again.
            if (!xmlObjectHandlers.Contains(handler))
            {
                xmlObjectHandlers.Add(handler);
            }
        }

        /// <summary>
        /// Gets the former type of the changed property
        /// </summary>
        /// <param name="aObject">the object that holds the property</param>
        /// <param name="property">the property as defined in the config</param>
        /// <returns>the former type of the property, or null when no upgrader handles it</returns>
        public static Type GetFormerPropertyType(object aObject, string property)
        {
            // Only the first upgrader, in registration order, whose CanHandle matches supplies the
            // answer, even if later ones also match.
            foreach (IXmlHandler upgrader in upgraders)
            {
                if (upgrader.CanHandle(aObject.GetType(), property))
                {
                    return upgrader.GetFormerPropertyType(aObject.GetType(), property);
                }
            }

            return null;
        }

        public static bool CanHandle(Type type, string property)
        {
            foreach (IXmlHandler upgrader in upgraders)
            {
                if (upgrader.CanHandle(type, property))
                {
                    return true;
                }
            }

            // True if a handler in either list accepts the type and property, so this also covers
            // properties that only an object handler knows.
            foreach (IXmlHandler xmlObjectHandler in xmlObjectHandlers)
            {
                if (xmlObjectHandler.CanHandle(type, property))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// No assignment happens here: the value is only queued, and the target is touched later by
        /// HandleObjects.
        /// </summary>
        public static void SetPropertyValue(object target, string propertyName, object deserializedObject)
        {
            RegisteredXmlObject aRegisteredObject = new RegisteredXmlObject
                {
                    Target = target,
                    PropertyName = propertyName,
                    DeserializedObject = deserializedObject
                };
            registeredObjects.Add(aRegisteredObject);
        }

        public static void Handle(object target, string property, object value)
        {
            // Every matching handler receives the value, not just the first; the property name is
            // used only for matching.
            foreach (IXmlHandler xmlObjectHandler in xmlObjectHandlers)
            {
                if (xmlObjectHandler.CanHandle(target.GetType(), property))
                {
                    xmlObjectHandler.HandleObject(target,value);
                }
            }
        }

        public static void HandleObjects(object[] allObjects)
        {
            foreach (RegisteredXmlObject registeredObject in registeredObjects)
            {
                // Upgraders see the entry before object handlers, and each matching one in each
                // list is called.
                foreach (IXmlHandler upgrader in upgraders)
                {
                    if (upgrader.CanHandle(registeredObject.Target.GetType(), registeredObject.PropertyName))
                    {
                        upgrader.Handle(registeredObject.Target, registeredObject.PropertyName, registeredObject.DeserializedObject, allObjects);
                    }
                }

                foreach (IXmlHandler xmlObjectHandler in xmlObjectHandlers)
                {
                    if (xmlObjectHandler.CanHandle(registeredObject.Target.GetType(), registeredObject.PropertyName))
                    {
                        xmlObjectHandler.HandleObject(registeredObject.Target, registeredObject.DeserializedObject);
                    }
                }
            }

            // Runs once per upgrader, only after all queued entries have been processed, so
            // upgrades see the fully handled objects.
            foreach (IXmlHandler upgrader in upgraders)
            {
                upgrader.Upgrade(allObjects);
            }
        }  
    }
}
