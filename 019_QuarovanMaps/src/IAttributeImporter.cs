namespace Quarovan.Maps
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sets values of the attributes of the features of a repository on targets, by the mappings
    /// of attribute names to setters. Problems found per target are collected in <see cref="Errors"/>.
    /// </summary>
    /// <typeparam name="T">The type of the targets</typeparam>
    public interface IAttributeImporter<T>
    {
        IEnumerable<Exception> Errors { get; }

        string FileName { set; }

        IFeatureRepository AttributeRepository { set; }

        IEnumerable<T> Targets { set; }

        IEnumerable<AttributeMapping<T>> AttributeMappings { set; }

        void AddError(Exception exception);

        void Import();
    }
}
