namespace CalreTix.BusinessLogic.Helpers
{
    /// <summary>
    /// Stands where the app's cipher for its encoded settings stood; it holds no cipher. An empty
    /// value stays empty and any other value is refused, so the encoded fields of config.json stay
    /// empty and their settings come from elsewhere (see README).
    /// </summary>
    public class DecodeEncode
    {
        public DecodeEncode(string secretOrSalt)
        {
        }

        public string Decode(string data, string passPhrase) => Refuse(data);

        public string Encode(string data, string key) => Refuse(data);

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
