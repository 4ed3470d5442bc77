/*
 * Contract met by UpdatableProfileGenerator: Generate takes one or many policies, ProfileGenerated
 * reports each chosen profile, and GenerationFinished reports the full list.
 */
using System;
using System.Collections.Generic;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Interface
{
    public interface IProfileGenerator
    {
        event Action<Profile> ProfileGenerated;

        event Action<List<Profile>> GenerationFinished;

        void Generate(UpdatePolicy policy);

        void Generate(IEnumerable<UpdatePolicy> policies);

        ConnectionStatus GetConnectionStatus();
    }
}
