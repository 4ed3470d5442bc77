/*
 * Answers yes/no questions about Win32_ComputerSystem by substring matching through
 * MmiHelper.CheckMmiComputerSystemField.
 */
namespace DalneLia.Infrastructure {
    public static class InfrastructureHelper {
        public static bool IsCertainModel(string[] modelNames) {
            var modelfield = "Model";
            var modelmatch = false;
            foreach (var name in modelNames)
            {
                // Each candidate runs its own query, and the loop stops at the first name
                // contained in Model. An empty array returns false.
                if (MmiHelper.CheckMmiComputerSystemField(modelfield, name))
                {
                    modelmatch = true;
                    break;
                }
            }

            return modelmatch;
        }

        public static bool IsBriveriaProduct() {
            var manufacturerField = "Manufacturer";
            var expectedValue = "ObroDor COMPUTER INC";

            // True when the Manufacturer value contains the fixed expected string; query failures
            // also yield false.
            return MmiHelper.CheckMmiComputerSystemField(manufacturerField, expectedValue);
        }

    }
}
