using System.IO;
using System.Security.Cryptography;

namespace DalneLia.Security.Cryptography
{
    /// <summary>
    /// RSA key pair kept under a name: opening a name that does not exist yet creates and stores a
    /// new key. On Windows this is the CSP key container of that name (machine store with
    /// UseMachineKeyStore, else the user's store). Elsewhere the key XML is stored in a file named
    /// after the container, under the machine's or the user's application data folder.
    /// </summary>
    public class RSAKeyContainer : RSAEncryptor
    {
        public RSAKeyContainer(string containerName) : this(containerName, CspProviderFlags.NoFlags)
        {
        }

        public RSAKeyContainer(string containerName, CspProviderFlags flags) : base(Open(containerName, flags))
        {
        }

        /// <summary>
        /// The key pair, private part included, as XML.
        /// </summary>
        public string PrivateKey => Key.ToXmlString(true);

        public static void DeleteKeyFromContainer(CspParameters parameters)
        {
            if (System.OperatingSystem.IsWindows())
            {
                using var rsa = new RSACryptoServiceProvider(parameters) { PersistKeyInCsp = false };
                rsa.Clear();
            }
            else
            {
                File.Delete(GetKeyFilePath(parameters.KeyContainerName, parameters.Flags));
            }
        }

        private static RSA Open(string containerName, CspProviderFlags flags)
        {
            if (System.OperatingSystem.IsWindows())
            {
                return new RSACryptoServiceProvider(new CspParameters { KeyContainerName = containerName, Flags = flags });
            }

            var rsa = RSA.Create();
            var path = GetKeyFilePath(containerName, flags);
            if (File.Exists(path))
            {
                rsa.FromXmlString(File.ReadAllText(path));
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, rsa.ToXmlString(true));
            }

            return rsa;
        }

        private static string GetKeyFilePath(string containerName, CspProviderFlags flags)
        {
            var folder = (flags & CspProviderFlags.UseMachineKeyStore) != 0
                ? System.Environment.SpecialFolder.CommonApplicationData
                : System.Environment.SpecialFolder.LocalApplicationData;
            return Path.Combine(System.Environment.GetFolderPath(folder), "DalneLia", "RSAKeys", containerName + ".xml");
        }
    }
}
