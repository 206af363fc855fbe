/*
 * Builds the project metadata from the calculation file name. It stores the full path, the bare
 * file name as the project name, a fixed tool name and remark, the local current time, and a
 * validated flag set to true.
 */
using System;
using System.IO;
using Components.Persistence.Stability.Version2.Data;

namespace Quarovan.StixFileWriter;

internal class PersistableProjectInfoFactory
{
    public static PersistableProjectInfo Create(string fileNameForCalculation)
    {
        return new PersistableProjectInfo
        {
            Path = Path.GetFullPath(fileNameForCalculation),
            Project = Path.GetFileName(fileNameForCalculation),
            ApplicationCreated = "StixFileWriter",
            Remarks = "Created by the stix file writer tool.",
            Created = DateTime.Now,
            IsDataValidated = true
        };
    }
}
