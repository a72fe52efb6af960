/*
 * Result wrapper for a registered-info lookup: a list of RegisteredInfo entries, or an error flag
 * with the caught exception.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives

    using System;
    using System.Collections.Generic;

    #endregion

    public class GetRegisteredInfoDetails
    {
        public List<RegisteredInfo> RegisteredInformations { get; set; }

        public bool IsError { get; set; }

        public Exception ExceptionDetails { get; set; }
    }

}
