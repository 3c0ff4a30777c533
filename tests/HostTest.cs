using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Engine state is static: every test starts on an empty host.
    /// </summary>
    public abstract class HostTest
    {
        protected HostTest()
        {
            Host.Reset();
        }
    }
}
