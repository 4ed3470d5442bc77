/*
 * Base for interpreters that run an action named by a context string.
 */
namespace IxmeNix.Kernel.Interpreter
{
    public abstract class InterpreterBase
    {
        public abstract void Interpret(string context);
    }
}
