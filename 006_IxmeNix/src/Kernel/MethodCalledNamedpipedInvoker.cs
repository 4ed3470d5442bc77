using System.Linq;
using System.Security.Cryptography;
using DalneLia.Security.Cryptography;
using Newtonsoft.Json;

namespace IxmeNix.Kernel
{
    /// <summary>
    /// Signs the arguments of a service call and checks them on the receiving side. The caller
    /// ends the arguments with an identity (the user name, or the temporary key name) that names
    /// the machine-store key container "ixmenix_service_invoker_" + identity; the signature covers
    /// every argument including the identity, and the caller appends it last.
    /// </summary>
    public static class MethodCalledNamedpipedInvoker
    {
        private static readonly string _keyContainerPrefix = "ixmenix_service_invoker_";

        public static string Sign(string[] args)
        {
            return OpenKeyContainer(args.Last()).Sign(JsonConvert.SerializeObject(args));
        }

        /// <summary>
        /// For arguments as received: the signed arguments followed by their signature. False when
        /// the signature does not match the key container of the identity they carry.
        /// </summary>
        public static bool Verify(string[] signedArgs)
        {
            if (signedArgs == null || signedArgs.Length < 2)
            {
                return false;
            }

            var args = signedArgs.Take(signedArgs.Length - 1).ToArray();
            // The identity becomes part of a key name, which must not reach another folder.
            if (args.Last() == null || args.Last().IndexOfAny(new[] { '/', '\\' }) >= 0)
            {
                return false;
            }

            return OpenKeyContainer(args.Last()).Verify(JsonConvert.SerializeObject(args), signedArgs.Last());
        }

        private static RSAKeyContainer OpenKeyContainer(string identity)
        {
            return new RSAKeyContainer(_keyContainerPrefix + identity, CspProviderFlags.UseMachineKeyStore);
        }
    }
}
