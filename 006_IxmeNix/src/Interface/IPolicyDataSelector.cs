/*
 * Declares reading the update mode and reading or setting a last policy generation date per
 * QueryType.
 */
using IxmeNix.Kernel;
using System;

namespace IxmeNix.Interface
{
    public interface IPolicyDataSelector
    {
        UpdateMode GetUpdateMode();

        DateTime GetLastPolicyGenerateDate(QueryType type);

        void SetLastPolicyGenerateDate(QueryType type);
    }
}
