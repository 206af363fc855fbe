/*
 * Plugins are configured with a typed main form and take any source object through Assign.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public interface IMainFormPlugin<T> where T : IMainForm
    {
        void Configure(T mainForm);
        void Assign(object source);
    }
}
