/*
 * Maps an interpreter key to an interpreter. The key "O" yields an OperationSystemInterpreter that
 * shares the injected operating-system service.
 */
using DalneLia.Environment;
using System;

namespace IxmeNix.Kernel.Interpreter
{
    public class InterpreterFactory : InterpreterFactoryBase
    {
        private readonly IOperationSystem _operationSystem;
        private const string _osOperationKey = "O";

        public InterpreterFactory(IOperationSystem operationSystem)
        {
            _operationSystem = operationSystem;
        }

        public override InterpreterBase GenerateInterpreter(string context)
        {
            InterpreterBase interpreter = null;
            // Any other key, including null or empty, throws ArgumentException, so this method
            // never returns null.
            if (context == _osOperationKey)
            {
                interpreter = new OperationSystemInterpreter(_operationSystem);
            }
            else
            {
                throw new ArgumentException($"Does not support: key - [{context}].");
            }

            return interpreter;
        }
    }
}
