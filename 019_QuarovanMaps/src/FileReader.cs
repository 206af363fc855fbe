namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Base file reader class.
    /// </summary>
    /// <typeparam name="TFile">Type of the file.</typeparam>
    /// <typeparam name="TObject">Type of the object.</typeparam>
    public abstract class FileReader<TFile, TObject> : IFileReader<TFile, TObject>
        where TFile : class, IFile where TObject : IFeature
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileReader&lt;TFile, TObject&gt;"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        protected FileReader(TFile file)
        {
            // A null file is rejected here, so subclasses can use File without checking it.
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            this.File = file;
        }

        /// <summary>
        /// Gets the file.
        /// </summary>
        public TFile File { get; }

        /// <summary>
        /// Reads this instance.
        /// </summary>
        public abstract IEnumerable<TObject> Read();
    }
}
