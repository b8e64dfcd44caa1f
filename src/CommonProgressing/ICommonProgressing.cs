using System;

namespace CommonProgressing
{
    /// <summary>
    /// Msi and Communicator are separate sources so that progress from each can be told apart.
    /// </summary>
    public enum CommonProgressSource
    {
        Msi,
        Communicator
    }

    /// <summary>
    /// Interface to communicate between communicator and msi progress.
    /// </summary>
    public interface ICommonProgress
    {
        /// <summary>
        /// Method for setting progress value
        /// </summary>
        /// <param name="value">Progress value.</param>
        /// <param name="source"><see cref="CommonProgressSource"/></param>
        void SetProgressValue(int value, int source);

        /// <summary>
        /// Method for changing the value once progress is complete.
        /// </summary>
        void ProgressComplete();

        /// <summary>
        /// Method for exiting the progress window.
        /// </summary>
        void Hide();

        /// <summary>
        /// Method for creating and collecting error reports
        /// </summary>
        void CollectErrorReports();
    }
}
