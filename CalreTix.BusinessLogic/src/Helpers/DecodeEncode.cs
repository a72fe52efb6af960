using System.Security.Cryptography;
using System.Text;

namespace CalreTix.BusinessLogic.Helpers
{
    /// <summary>
    /// Encode is AES over the value with a key derived from the given key and the salt the class is
    /// built with, as base64 of the IV and the cipher text (the hub's BhId header). Decode holds no
    /// cipher: an empty value stays empty and any other value is refused, so the encoded fields of
    /// config.json stay empty and their settings come from elsewhere (see README).
    /// </summary>
    public class DecodeEncode
    {
        private readonly string _salt;

        public DecodeEncode(string secretOrSalt)
        {
            _salt = secretOrSalt;
        }

        public string Decode(string data, string passPhrase) => Refuse(data);

        public string Encode(string data, string key)
        {
            using var aes = Aes.Create();
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(key, Encoding.UTF8.GetBytes(_salt), 10000, HashAlgorithmName.SHA256, 32);
            return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(data), aes.IV)).ToArray());
        }

        private static string Refuse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return data;
            }
            throw new NotSupportedException("This build holds no cipher for encoded values.");
        }
    }
}
