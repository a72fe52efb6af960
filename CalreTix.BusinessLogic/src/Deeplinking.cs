/*
 * Holds a single string constant, the event name Pinscreen, for callers to compare against.
 */
namespace CalreTix.BusinessLogic
{
    public static class Deeplinking
    {
        #region Public_Constants

        /// <summary>
        /// The Pinscreen event
        /// </summary>
        public const string PinScreenEvent = "Pinscreen";

        #endregion Public_Constants
    }
}
