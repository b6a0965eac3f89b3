namespace Sugar
{
    /// <summary>
    /// The game's own AES key and IV (Base64) for its encrypted saves and item files.
    /// </summary>
    public static class Auth
    {
        public const string EncryptionKey = "FyneB4Tk9j2PdJwuqe0KvDeO3kOIe774azhHwpIpF7g=";
        public const string EncryptionIV = "r8a6qkPemwsQjxPKib5PzQ==";
    }
}
