using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard
{
    /// <summary>
    /// Records, per object and property, which data source system supplied the value, and maps that
    /// to a background colour. The list and the dictionary hold the same DataSourceInfo objects:
    /// the list is for serialization, and the dictionary gives lookup by source.
    /// </summary>
    public static class DataSourceManager
    {
        /// <summary>
        /// Keys use the source objects' own Equals and GetHashCode, so two distinct objects that
        /// are equal by value share one entry.
        /// </summary>
        private static readonly Dictionary<object, DataSourceInfo> dataSourceInfos = new Dictionary<object, DataSourceInfo>();
        private static List<DataSourceInfo> dataSources = new List<DataSourceInfo>();

        static DataSourceManager()
        {
			}

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        public static DataSourceSystemType CurrentSource { get; set; } = DataSourceSystemType.User;

        /// <summary>
        /// Gets or sets the data sources.
        /// </summary>
        /// <value>The data sources.</value>
        public static List<DataSourceInfo> DataSources
        {
            get { return dataSources; }
            set
            {
                // The caller's list is kept and pruned in place. Iterating a ToArray copy allows
                // removal during the loop. Entries without a Source, or with no recorded
                // properties, are dropped.
                dataSources = value;
                dataSourceInfos.Clear();
                foreach (DataSourceInfo info in dataSources.ToArray())
                {
                    // A later entry with an equal Source replaces the earlier one in the
                    // dictionary, but both stay in the list.
                    if (info.Source != null && !info.Modifications.Equals(""))
                        dataSourceInfos[info.Source] = info;
                    else
                        dataSources.Remove(info);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public static bool Active { get; set; }

        /// <summary>
        /// Gets or sets the redirector.
        /// </summary>
        /// <value>The redirector.</value>
        public static IDataSourceRedirector Redirector { get; set; }

        /// <summary>
        /// Determines whether [contains] [the specified source].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified source]; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(object source)
        {
            return dataSourceInfos.ContainsKey(source);
        }

        /// <summary>
        /// Starts listening.
        /// </summary>
        public static void StartListening()
        {
            // Each call adds another subscription. Repeated handling records the same property and
            // source again, so the result is unchanged.
            DataEventPublisher.OnBeforeChange += DataEventPublisher_OnBeforeChange;
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="property">The property.</param>
        /// <param name="sourceType">Type of the source.</param>
        public static void SetSource(object source, string property, DataSourceSystemType sourceType)
        {
            // The first change for an object creates its info and adds it to both collections.
            // Later changes update that same info.
            if (!dataSourceInfos.ContainsKey(source))
            {
                var info = new DataSourceInfo
                {
                    Source = source
                };
                info.
                    AddChangedProperty(property, sourceType);
                dataSourceInfos[source] = info;
                dataSources.Add(info);
            }
            else
                dataSourceInfos[source].
                    AddChangedProperty(property, sourceType);
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public static DataSourceSystemType GetSource(object source, string property)
        {
            // Without a redirector, only the given source and property are consulted. A redirector
            // replaces them with its own list.
            var sources = new List<SourceProperty> { new SourceProperty { Source = source, Property = property } };
            if (Redirector != null)
            {
                sources.Clear();
                sources.AddRange(Redirector.GetRedirectedDataSources(source, property));
            }
            // The result is the highest enum value found, so the member order of
            // DataSourceSystemType acts as a priority. It stays None when nothing is recorded.
            DataSourceSystemType type = DataSourceSystemType.None;
            foreach (SourceProperty property1 in sources)
            {
                if (dataSourceInfos.ContainsKey(property1.Source))
                {
                    DataSourceSystemType sourceType = dataSourceInfos[property1.Source].GetSource(property1.Property);
                    if (sourceType > type)
                        type = sourceType;
                }
            }
            return type;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public static Color? GetColor(object source, string property)
        {
            DataSourceSystemType type = GetSource(source, property);
            // An untracked value (None) still gets LightYellow. Only enum values not listed here
            // get White. Gis and Iris share the same colour.
            switch (type)
            {
                case DataSourceSystemType.None:
                    return Color.LightYellow;
                case DataSourceSystemType.Gis:
                    return Color.Honeydew;
                case DataSourceSystemType.Csv:
                    return Color.AliceBlue;
                case DataSourceSystemType.MGeobase:
                    return Color.Linen;
                case DataSourceSystemType.MSoilBase:
                    return Color.FloralWhite;
                case DataSourceSystemType.Iris:
                    return Color.Honeydew;
                case DataSourceSystemType.User:
                    return Color.PeachPuff;
                default:
                    return Color.White;
            }
        }

        /// <summary>
        /// Handles the OnBeforeChange event of the DataEventPublisher control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PublishEventArgs" /> instance containing the event data.</param>
        private static void DataEventPublisher_OnBeforeChange(object sender, PublishEventArgs e)
        {
            // Changes are skipped while inactive, during undo or redo, and when no property name
            // is given.
            if (!Active || UndoRedoManager.Instance.IsUndoingRedoing || e.Property == null || e.Property.Equals(""))
                return;
            // Only types marked with TrackChanges are recorded. The source is whatever
            // CurrentSource is at that moment, which is User by default.
            if (sender.GetType().IsDefined(typeof(TrackChangesAttribute))) 
                SetSource(sender, e.Property, CurrentSource);
        }
    }
}
