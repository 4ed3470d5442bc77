/*
 * Abstraction that turns a key string into the interpreter it selects.
 */
namespace IxmeNix.Kernel.Interpreter
{
    public abstract class InterpreterFactoryBase
    {
        public abstract InterpreterBase GenerateInterpreter(string context);
    }
}
