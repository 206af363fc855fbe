using System;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Exporter defenition.
    /// </summary>
    public interface IShapeFileExporter
    {
        /// <summary>
        /// Determines whether this exporter can handle the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified type; otherwise, <c>false</c>.
        /// </returns>
        bool CanHandle(Type type);
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Adds the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        void Add(Object source);
        /// <summary>
        /// Called when adding is completed. Finalizes the shape file.
        /// </summary>
        void AddingCompleted();
        /// <summary>
        /// Adds a column.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="type">The type.</param>
        void AddColumn(String header, Type type);
        /// <summary>
        /// Updates the specified lines.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="headers">The headers.</param>
        void Update(String[] lines, String[] headers);
        /// <summary>
        /// Saves the specified shape file.
        /// </summary>
        /// <param name="shapeFile">The shape file.</param>
        void Save(String shapeFile);
    }
}
