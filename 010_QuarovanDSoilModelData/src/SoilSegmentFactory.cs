/*
 * Soil segments are handed out by name. GetObject returns the stored segment with that name, or
 * makes, stores and returns a new one, so repeated keys share one segment. GetExistingObject only
 * looks one up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.IO;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// The data factory of a segment shapefile import: it makes one soil segment per key (the segment id)
    /// and keeps them, in the order made, in SoilSegments.
    /// </summary>
    public class SoilSegmentFactory : IDataFactory
    {
        public List<SoilSegment> SoilSegments { get; } = new List<SoilSegment>();

        public object GetObject(string key, Type type, Enum subType = null)
        {
            // Any type other than exactly SoilSegment is refused here, while GetExistingObject
            // returns null for it.
            if (type != typeof(SoilSegment))
            {
                throw new NotSupportedException(type?.ToString());
            }
            // A linear search by exact, case-sensitive name.
            var segment = SoilSegments.FirstOrDefault(s => s.Name == key);
            if (segment == null)
            {
                segment = new SoilSegment { Name = key };
                SoilSegments.Add(segment);
            }
            return segment;
        }

        public T GetObject<T>(string key, Enum subType)
        {
            // T must be exactly SoilSegment, because GetObject throws for any other type.
            return (T) GetObject(key, typeof(T), subType);
        }

        public object GetExistingObject(string key, Type type, Enum subType)
        {
            return type == typeof(SoilSegment) ? SoilSegments.FirstOrDefault(s => s.Name == key) : null;
        }

        public T GetExistingObject<T>(string key, Enum subType)
        {
            return (T) GetExistingObject(key, typeof(T), subType);
        }

        public bool ShouldRegister(RegisteredItem registeredItem)
        {
            // Every imported item is accepted.
            return true;
        }

        public void ProcessImportedItems(ImporterProgressDelegate progress)
        {
        }
    }
}
