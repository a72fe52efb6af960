/*
 * SQLite row per AzureB2CObjectId holding a PIN code and flags for same-user and biometric use.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class UserPinDetails
    {
        [PrimaryKey]
        public string AzureB2CObjectId { get; set; }
        public string PinCode { get; set; }
        public bool IsSameUser { get; set; }

        public bool IsBiometricEnabled { get; set; }
    }
}
