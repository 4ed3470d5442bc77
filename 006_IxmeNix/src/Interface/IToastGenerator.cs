/*
 * Declares a generator that is handed one Profile and returns nothing.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.WebAPI;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Interface
{
    public interface IToastGenerator
    {
        void Generate(Profile profile);
    }
}
