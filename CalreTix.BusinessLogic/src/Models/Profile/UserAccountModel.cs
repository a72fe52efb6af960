/*
 * A user's account details: first name, last name, candidate id and email, all as strings.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    #region using directives

    using System.Text.Json;

    #endregion

    public class UserAccountModel
    {
        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string CandidateId { get; set; }

        public string Email { get; set; }
    }
}
