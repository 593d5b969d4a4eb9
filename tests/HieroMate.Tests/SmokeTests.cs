using Xunit;
using HybridAutomaton.Automaton;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SmokeTests
{
    [Fact]
    public void Smoke()
    {
        LocationManager.clear();
        var root = new ConcurrentLocation("sys", null);
        Assert.Same(root, LocationManager.GetInstance().rootLocation);
    }
}
