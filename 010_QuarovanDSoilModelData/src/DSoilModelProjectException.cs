/*
 * Exception type carrying only a message, for DSoilModel project errors.
 */
using System;

namespace Quarovan.DSoilModel.Data
{
    public class DSoilModelProjectException : Exception
    {
        public DSoilModelProjectException(string message) : base(message)
        {
        }
    }
}
