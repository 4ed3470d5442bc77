/*
 * Runs an operating-system power action chosen by a one-letter context: "R" reboots and "S" shuts
 * down, both through the injected IOperationSystem.
 */
using DalneLia.Environment;
using System;

namespace IxmeNix.Kernel.Interpreter
{
    public class OperationSystemInterpreter : InterpreterBase
    {
        private const string _reboot = "R";
        private const string _shutDown = "S";

        private readonly IOperationSystem _operationSystem;

        public OperationSystemInterpreter(IOperationSystem operationSystem)
        {
            _operationSystem = operationSystem;
        }

        public override void Interpret(string context)
        {
            switch (context)
            {
                case _reboot:
                    _operationSystem.Reboot();
                    break;
                case _shutDown:
                    _operationSystem.ShutDown();
                    break;
                // Any other context, including null, throws ArgumentException naming this type and
                // the value, so no action runs.
                default:
                    throw new ArgumentException($"{this.GetType()} does not support {context}.");
            }
        }
    }
}
