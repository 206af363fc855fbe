/*
 * Extension that receives the object it works on through SetSource.
 */
namespace Quarovan.Standard.Reflection
{
    public interface IExtension
    {
        void SetSource(object source);
    }
}
