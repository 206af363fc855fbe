namespace Quarovan.Standard
{
    /// <summary>
    /// Class for user interaction.
    /// </summary>
    public static class UserInteraction
    {
        /// <summary>
        /// The interactor all prompts go through until SetUserInteractor replaces it. It is a
        /// static field, so one interactor applies to the whole process.
        /// </summary>
        private static IUserInteractor interactor = new DefaultUserInteractor();

        /// <summary>
        /// Changes the interactor implementation at run time. The default interactor is 
        /// used when <paramref name="interactor"/> is <c>null</c>.
        /// </summary>
        /// <param name="interactor">The new interactor.</param>
        public static void SetUserInteractor(IUserInteractor interactor)
        {
            if (interactor != null)
            {
                UserInteraction.interactor = interactor;
            }
            else
            {
                // Passing null restores a fresh default interactor rather than leaving a null that
                // the forwarding methods would dereference.
                UserInteraction.interactor = new DefaultUserInteractor();
            }
        }

        /// <summary>
        /// Informs the user about a message.
        /// </summary>
        /// <param name="text">The text of the message.</param>
        /// <param name="subject">The subject of the message.</param>
        public static void Inform(string text, string subject)
        {
            // Forwards to the interactor set at the moment of the call, so a replacement affects
            // later calls only.
            interactor.Inform(text, subject);
        }

        /// <summary>
        /// Confirms a given text and a subject.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="subject">The subject.</param>
        /// <returns></returns>
        public static bool Confirm(string text, string subject)
        {
            return interactor.Confirm(text, subject);
        }

        /// <summary>
        /// Asks the user for file.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public static string AskFile(string filter)
        {
            return interactor.AskFile(filter);
        }

        /// <summary>
        /// Asks the user for folder.
        /// </summary>
        /// <returns></returns>
        public static string AskFolder()
        {
            return interactor.AskFolder();
        }
    }
}
