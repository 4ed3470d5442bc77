/*
 * Checks that service arguments signed with Sign pass Verify. A changed argument, a signature made
 * with another identity's key, or a missing signature all fail. Keys live in machine-store
 * containers named after the identity that ends the arguments, so the finally block deletes both.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using DalneLia.Security.Cryptography;
using IxmeNix.Kernel;
using Xunit;

namespace DriverCommand.Tests
{
    public class ServiceInvokerSigningTests
    {
        [Fact]
        public void SignedServiceArguments_AreAccepted_AndRefusedWhenChangedOrSignedByAnotherKey()
        {
            // the caller ends the arguments with its identity, as the app does with the user name
            var identities = new[] { "test_" + Guid.NewGuid().ToString("N"), "test_" + Guid.NewGuid().ToString("N") };
            try
            {
                var args = new[] { @"C:\Temp\Setup.exe", "/quiet", identities[0] };
                var signed = args.Append(MethodCalledNamedpipedInvoker.Sign(args)).ToArray();
                Assert.True(MethodCalledNamedpipedInvoker.Verify(signed));

                var changed = (string[])signed.Clone();
                changed[1] = "/uninstall";
                Assert.False(MethodCalledNamedpipedInvoker.Verify(changed));

                // The first two arguments are the same but the identity differs, so Sign uses the
                // other key; appended to the original arguments, that signature must not verify.
                var byOtherKey = new[] { args[0], args[1], identities[1] };
                var otherSignature = MethodCalledNamedpipedInvoker.Sign(byOtherKey);
                Assert.False(MethodCalledNamedpipedInvoker.Verify(args.Append(otherSignature).ToArray()));
                // Without an appended signature, the arguments are refused too.
                Assert.False(MethodCalledNamedpipedInvoker.Verify(args));
            }
            finally
            {
                foreach (var identity in identities)
                {
                    RSAKeyContainer.DeleteKeyFromContainer(new CspParameters { KeyContainerName = "ixmenix_service_invoker_" + identity, Flags = CspProviderFlags.UseMachineKeyStore });
                }
            }
        }
    }
}
