using System.Text;
using CalreTix.BusinessLogic.Helpers.Interfaces;
using CalreTix.BusinessLogic.Models.AzureB2C;
using Newtonsoft.Json.Linq;

namespace CalreTix.BusinessLogic.Helpers
{
    /// <summary>
    /// Reads the claims of a B2C ID token (header.payload.signature, base64url JSON) into the user
    /// context. The signature is not checked here: the token comes from the sign-in library.
    /// Returns null for an empty token.
    /// </summary>
    public class JwtTokenParser : IJwtTokenParser
    {
        public AzureB2CUserContext ParseUserContext(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return new AzureB2CUserContext
            {
                AzureB2CObjectId = (string)claims["oid"] ?? (string)claims["sub"],
                GivenName = (string)claims["given_name"],
                FamilyName = (string)claims["family_name"],
                Email = (string)claims["emails"]?.FirstOrDefault() ?? (string)claims["email"],
                Country = (string)claims["country"],
                BullhornId = (string)claims["extension_BullhornId"],
                Nif = (string)claims["extension_Nif"],
                Idp = (string)claims["idp"] ?? "local",
                IsNewUser = (bool?)claims["newUser"] ?? false
            };
        }
    }
}
