/*
 * Answers every request without a user: Inform does nothing, Confirm always returns true, and
 * AskFile and AskFolder return null.
 */
namespace Quarovan.Standard
{
    public class DefaultUserInteractor : IUserInteractor
    {
        public void Inform(string text, string subject)
        {
        }

        public bool Confirm(string text, string subject)
        {
            return true;
        }

        public string AskFile(string filter)
        {
            return null;
        }

        public string AskFolder()
        {
            return null;
        }
    }
}
