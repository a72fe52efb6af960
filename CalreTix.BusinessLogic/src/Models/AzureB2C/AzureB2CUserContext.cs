namespace CalreTix.BusinessLogic.Models.AzureB2C
{
    /// <summary>
    /// The signed-in user as the B2C ID token describes it (see IJwtTokenParser).
    /// </summary>
    public class AzureB2CUserContext
    {
        public string AzureB2CObjectId { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string BullhornId { get; set; }
        public string Nif { get; set; }

        /// <summary>
        /// Identity provider; "local" for an e-mail sign-in.
        /// </summary>
        public string Idp { get; set; }
        public bool IsNewUser { get; set; }
    }
}
