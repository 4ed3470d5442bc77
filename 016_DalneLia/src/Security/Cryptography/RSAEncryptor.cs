using System;
using System.Security.Cryptography;
using System.Text;

namespace DalneLia.Security.Cryptography
{
    /// <summary>
    /// RSA signatures over the UTF-8 text with SHA256 and PKCS#1 padding, as base64. Built from a
    /// public key XML it can only verify: Sign then throws CryptographicException.
    /// </summary>
    public class RSAEncryptor : IEncryptor
    {
        private readonly RSA _rsa;

        public RSAEncryptor(string xmlPublicKey)
        {
            _rsa = RSA.Create();
            _rsa.FromXmlString(xmlPublicKey);
        }

        protected RSAEncryptor(RSA rsa)
        {
            _rsa = rsa;
        }

        protected RSA Key => _rsa;

        public string Sign(string plainText)
        {
            var signature = _rsa.SignData(Encoding.UTF8.GetBytes(plainText), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Convert.ToBase64String(signature);
        }

        /// <summary>
        /// A signature that is not base64 is refused like a wrong one.
        /// </summary>
        public bool Verify(string plainText, string signature)
        {
            byte[] signatureBytes;
            try
            {
                signatureBytes = Convert.FromBase64String(signature);
            }
            catch (FormatException)
            {
                return false;
            }

            return _rsa.VerifyData(Encoding.UTF8.GetBytes(plainText), signatureBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
    }
}
