/*
 * Maps stored update-mode strings to UpdateMode values and picks the server channel name for a
 * mode. Only three opaque strings are recognised, one each for debug, silent and
 * releaseVerification. Anything else, including null, decodes to None, which DriverCommandRegistry
 * takes as its cue to try a plain enum name.
 */
using System.Collections.Generic;
using IxmeNix.Kernel;

namespace DriverCommand.Core.Kernel.Update
{
    public static class UpdateModeHelper
    {
        /// <summary>
        /// Opaque stored values; only an exact, case-sensitive match selects the corresponding
        /// mode.
        /// </summary>
        private static readonly string _encryptedDebugModeValue = "U2FsdGVkX1+67oGW1AQ/duu7IhpLFoNXR4AuA4q6QCY=";
        private static readonly string _encryptedSilentModeValue = "U2FsdGVkX18n6iGF3NEAl7XYUt+taGZOZB2jUprd998=";
        private static readonly string _encryptedReleaseVerificationModeValue = "U2FsdGVkX1+8FcvFe/ndlI5R7P40AfIaP0LSVjBBlrPxyQop08sbdahsf89xwo/U";

        // The server's channel names.
        private static readonly string _releaseChannel = "Release";
        private static readonly string _releasePreviewChannel = "ReleasePreview";

        /// <summary>
        /// Expression-bodied, so each access builds a fresh dictionary; DecrypMode builds it twice
        /// on a successful lookup, and no caller can change a shared copy.
        /// </summary>
        internal static Dictionary<string, UpdateMode> EncryptedModeToRealModeMapping =>
            new()
            {
                { _encryptedDebugModeValue, UpdateMode.debug},
                { _encryptedSilentModeValue, UpdateMode.silent},
                { _encryptedReleaseVerificationModeValue, UpdateMode.releaseVerification},
            };
        /// <summary>
        /// The three modes that DecrypMode can produce get the preview channel; every other value,
        /// including None and stable, gets the release channel.
        /// </summary>
        public static string GetChannelName(UpdateMode mode) =>
            mode is 
                UpdateMode.debug or 
                UpdateMode.silent or 
                UpdateMode.releaseVerification
                    ? _releasePreviewChannel
                    : _releaseChannel;
        public static UpdateMode DecrypMode(string encryptedMode)
        {
            var realMode = UpdateMode.None;
            if (!string.IsNullOrEmpty(encryptedMode) && EncryptedModeToRealModeMapping.ContainsKey(encryptedMode))
            {
                realMode = EncryptedModeToRealModeMapping[encryptedMode];
            }

            return realMode;
        }
    }
}
