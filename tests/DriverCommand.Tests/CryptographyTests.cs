/*
 * Checks that signatures made with a named RSA key container verify only for the same text and
 * key. A second container opened by the same name, or the exported public key alone, must accept
 * them. Also checks that FileSHA256Computer returns a file's SHA-256 digest as hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using DalneLia.Security.Cryptography;
using Xunit;

namespace DriverCommand.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void KeyContainer_SignatureVerifies_ForTheSameNameAndItsPublicKey_Only()
        {
            // A random container name keeps this run apart from any stored key. The finally block
            // deletes the container so the key does not stay on the machine.
            var name = "test_" + Guid.NewGuid().ToString("N");
            try
            {
                var container = new RSAKeyContainer(name);
                const string json = "{\"AutoCheckFrequency\":\"Weekly\", \"created_time\": \"2024-01-01 00:00:00\"}";
                var signature = container.Sign(json);

                // a second instance opens the stored key of that name
                Assert.True(new RSAKeyContainer(name).Verify(json, signature));
                using var rsa = RSA.Create();
                // Loading the private XML and exporting with false keeps only the public part.
                // This shows a holder of the public key alone can verify the signature.
                rsa.FromXmlString(container.PrivateKey);
                Assert.True(new RSAEncryptor(rsa.ToXmlString(false)).Verify(json, signature));

                // Altered text, a signature of other text, a malformed signature string and an
                // unrelated key must all give false rather than throw.
                Assert.False(container.Verify(json.Replace("Weekly", "Daily"), signature));
                Assert.False(container.Verify(json, container.Sign("{}")));
                Assert.False(container.Verify(json, "not a signature"));
                Assert.False(new RSAEncryptor(RSA.Create().ToXmlString(false)).Verify(json, signature));
            }
            finally
            {
                RSAKeyContainer.DeleteKeyFromContainer(new CspParameters { KeyContainerName = name });
            }
        }

        [Fact]
        public void FileSHA256Computer_GivesTheHexDigest()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");

            // This is the SHA-256 digest of the three bytes "abc", since WriteAllText writes UTF-8
            // without a byte order mark. The result must be lowercase hex with no separators.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", new FileSHA256Computer().ComputeHash(path));
        }
    }
}
