/*
 * User dialog abstraction: show a message, ask yes/no, or pick a file or folder.
 */
namespace Quarovan.Standard
{
    public interface IUserInteractor
    {
        void Inform(string text, string subject);
        bool Confirm(string text, string subject);
        string AskFile(string filter);
        string AskFolder();
    }
}
