/*
 * Reply to registering a candidate: an id string and a status string.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region Using Directives

    #endregion
    public class RegisterCandidateResponse
    {
        public string BullhornId { get; set; }
        public string Status { get; set; }
    }
}
