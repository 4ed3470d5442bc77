/*
 * Signs and verifies text with RSA, choosing between a public key embedded as XML and a named key
 * container, and reports through Type which one was used last. Sign always signs with the
 * container, while Verify tries the embedded public key first and falls back to the container.
 * Both methods overwrite the shared _encryptor, so a Sign after a failed public-key check reuses
 * the container that Verify left behind.
 */
using DalneLia.Security.Cryptography;
using DriverCommand.Core.Kernel.Enumeration;
using NLog;

namespace DriverCommand.Core.Models.Encryptor
{
    public class CompositionEncryptor : IPovidableITSettingTypeForEncryptor, IEncryptor
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Null until the first Sign or Verify; after that, it holds the signer used most recently.
        /// </summary>
        private IEncryptor _encryptor;
        /// <summary>
        /// Import marks the embedded public key and Customized the key container; it changes only
        /// when Sign runs or a verification succeeds.
        /// </summary>
        private ITSettingType _type;
        private readonly string _keyContainerName = "BRIVERIADriverCommandConfigKey";
        private readonly string _xmlPublicKey = "<RSAKeyValue><Modulus>l5UMyuj2jNUP3MV/h1jHBC0dhKy7eQ1Kec9HWOrI30VB8O040VlEz8KATrKNpkva43QDeVWQUV2Y0Eb8BfnqUpPXRXkPxdCnVWafGCaSRSz7JD5zzSNFulbR9qJkJ/vAJUgaJt6tLu2AqOmfQ/99WBvuXwCwWf/PysDge7lnk4DVDNQJRYOXkyJM7HKfRwxlfhUSHfWxk5mKFtTfZg0DK9VXW10eCKid0JMpTf5ecV/PM7OfpWU7x8w+UcuXRJ39z/zCzkGoONmql0aOaEEGzuvNVtIeEHBp87KZWGiT8X5cDDgWRKRqJdQBy7fmer9BG5gqD6R04ITUuJ1y/NJqd4n+/vrVXf6NBi38Ofc/rfxe+jqc249UkShXZ41GeDtS8ji2mXk6fEZJPqlpGr9gks1yoXHzTNWoBcqWmCuZPEhcMAEFL9Cv0K9UI8CmDXegUAS1MO2AcvnqETlQBQou/vgfZrYcWBcK5VVpdrc2vgbbHKXRa1N6M/3mv/Cn2piyVqSr+ZV6RTTWuaBR/AN2h/wrHtODGahQiAfHW8SPRZ0Z238QHEMv2y810jpNFlTC8STbwke4AaUGs2A4rEf7DUcLM7w/PBCDMga17FvgUYkc+Lt5/hdFfief8M3CV0qWWECHIKEUA+jdIKKkN1yadrA9tQj6f7bTxBhuweRbphc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public CompositionEncryptor(ILogger logger)
        {
            _logger = logger;
            // Starts as Import (the embedded public key) until Sign or Verify picks a key.
            _type = ITSettingType.Import;
        }

        public ITSettingType Type => _type;

        public string Sign(string plainText)
        {
            // The container signer is created lazily on Sign whenever _encryptor does not
            // already hold the key container.
            if (!(_encryptor is RSAKeyContainer))
            {
                _encryptor = new RSAKeyContainer(_keyContainerName);
                _type = ITSettingType.Customized;
            }

            _logger.Trace($"Try to sign text by {_encryptor.GetType()}");
            return _encryptor.Sign(plainText);
        }

        public bool Verify(string plainText, string cipher)
        {
            bool result = false;
            // A new public-key encryptor is built on each call, replacing any container that an
            // earlier Sign left in _encryptor.
            _encryptor = new RSAEncryptor(_xmlPublicKey);
            if (_encryptor.Verify(plainText, cipher))
            {
                _type = ITSettingType.Import;
                _logger.Debug("Verify RSAEncryptor successful.");
                result = true;
            }
            else
            {
                // If this check also fails, result stays false, _type keeps its earlier value and
                // _encryptor remains the container.
                _encryptor = new RSAKeyContainer(_keyContainerName);
                if (_encryptor.Verify(plainText, cipher))
                {
                    _type = ITSettingType.Customized;
                    _logger.Debug("Verify RSAKeyContainer successful.");
                    result = true;
                }
            }

            return result;
        }
    }
}
