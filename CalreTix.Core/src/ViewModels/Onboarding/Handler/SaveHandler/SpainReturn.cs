using CalreTix.Core.Exceptions;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler
{
    /// <summary>Represents the Spain return.
    /// </summary>
    /// <seealso cref="GenericReturn" />
    public class SpainReturn : GenericReturn
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ProcessId { get; set; }
    }
}
