using CalreTix.BusinessLogic;

namespace CalreTix.Core.Enums
{
    /// <summary>
    /// The colour for each state is given in the member comments. Default, value 0, shows grey.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Gray
        /// </summary>
        Default,
        /// <summary>
        /// Green
        /// </summary>
        Approved,
        /// <summary>
        /// Orange
        /// </summary>
        Pending,
        /// <summary>
        /// Red
        /// </summary>
        Rejected
    }
}
