namespace Quarovan.Maps
{
    using System;

    /// <summary>
    /// Class for importing features
    /// </summary>
    public class FeatureImporter : IFeatureImporter
    {
        /// <summary>
        /// This field is not read-only, so the Reader setter can replace the source after the
        /// importer is built.
        /// </summary>
        private IReader<IFeature> reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureImporter"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="reader">The reader.</param>
        public FeatureImporter(IFeatureRepository repository, IReader<IFeature> reader)
        {
            // Both parts are checked here, so Import can use them without checking for null.
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            this.Repository = repository;
            this.reader = reader;
        }

        /// <summary>
        /// Imports the specified shape file.
        /// </summary>
        /// <param name="shapeFileLocation">The shape file.</param>
        /// <param name="featureRepository">The feature repository.</param>
        /// <param name="ignoreAttributeData">The ignore attribute data flag.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="shapeFileLocation"/> is null</exception>
        /// <exception cref="ArgumentNullException">The <paramref name="featureRepository"/> is null</exception>
        /// <seealso cref="ShapeFileLocation"/>
        /// <seealso cref="IFeatureRepository"/>
        public static void ImportFromShapeFile(ShapeFileLocation shapeFileLocation, IFeatureRepository featureRepository, bool ignoreAttributeData = false)
        {
            if (shapeFileLocation == null)
            {
                throw new ArgumentNullException(nameof(shapeFileLocation));
            }

            if (featureRepository == null)
            {
                throw new ArgumentNullException(nameof(featureRepository));
            }

            try
            {
                // The reader is built inside the try so that errors when opening the file are
                // wrapped too.
                IReader<IFeature> shapeFileReader = new ShapeFileReader(shapeFileLocation)
                {
                    IgnoreAttributeData = ignoreAttributeData
                };
                IFeatureImporter geometryImporter = new FeatureImporter(featureRepository, shapeFileReader);
                // Features already added before a failure stay in the repository; nothing is
                // rolled back.
                geometryImporter.Import();
            }
            catch (Exception exception)
            {
                // Every failure, including argument errors inside, becomes a
                // FeatureImportException. Its message is the file path, and the cause is kept as
                // the inner exception.
                throw new FeatureImportException(shapeFileLocation.FullPath, exception);
            }
        }

        /// <summary>
        /// Gets the geometry repository.
        /// </summary>
        public IFeatureRepository Repository { get; }

        /// <summary>
        /// Sets the reader to read from (further) instead of reading from shape file.
        /// </summary>
        public IReader<IFeature> Reader
        {
            set
            {
                // A null value is accepted here, and Import would then throw.
                this.reader = value;
            }
        }
        /// <summary>
        /// Imports all geometries in a ShapeFile into the repository.
        /// </summary>
        public void Import()
        {
            // Every feature from the reader goes to the repository in one pass, and the reader is
            // enumerated once.
            this.Repository.Add(this.reader.Read());
        }
    }
}
