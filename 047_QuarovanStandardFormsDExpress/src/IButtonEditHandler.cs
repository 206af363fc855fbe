/*
 * CanHandle tests a bound property; Handle turns a value and a format for that property into a
 * string.
 */
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public interface IButtonEditHandler
    {
        bool CanHandle(BindPropertyInfo property);

        string Handle(BindPropertyInfo property, string value, string format);
    }
}
