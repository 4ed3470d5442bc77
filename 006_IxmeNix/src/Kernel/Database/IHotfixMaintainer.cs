/*
 * Declares reading the list of hotfixed ids and recording one more.
 */
using System.Collections.Generic;

namespace IxmeNix.Kernel.Database
{
    public interface IHotfixMaintainer
    {
        List<int> GetHotfixedList();

        void RecordHotfixedId(int id);
    }
}
