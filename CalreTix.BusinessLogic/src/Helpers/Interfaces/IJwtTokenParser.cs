using CalreTix.BusinessLogic.Models.AzureB2C;

namespace CalreTix.BusinessLogic.Helpers.Interfaces
{
    /// <summary>
    /// IJwtTokenParser
    /// </summary>
    public interface IJwtTokenParser
    {
        /// <summary>
        /// Parses the user context.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        AzureB2CUserContext ParseUserContext(string token);
    }
}
