namespace DalneLia.Security.Cryptography
{
    /// <summary>
    /// Signs text and checks a signature against text. Signatures are base64 text, so a signed
    /// JSON file can carry its signature straight after the closing brace.
    /// </summary>
    public interface IEncryptor
    {
        string Sign(string plainText);

        bool Verify(string plainText, string signature);
    }
}
