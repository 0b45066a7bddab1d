using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void StartUpLoadsNamesThenMain()
    {
        Host.Reset();
        Program.Boot(0);
        Assert.Equal("Kick", SoundStorage.storage[0]);
        Program.Do("wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
        Program.Do("wait 0.15");
        Assert.Equal(1, Application.loadedLevel);
    }
}
