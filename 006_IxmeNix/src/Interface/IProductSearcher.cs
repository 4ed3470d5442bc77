/*
 * Declares listing product identifiers and building an UpdateRequest for one of them.
 */
using IxmeNix.Kernel;
using System.Collections.Generic;

namespace IxmeNix.Interface
{
    public interface IProductSearcher
    {
        List<string> GetProducts();

        UpdateRequest GetUpdateRequest(string productId);
    }
}
