using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing a level (jobs 3, 4, 7-13, 22-24).</summary>
    public class LevelTests : GameTest
    {
        [Fact]
        public void LevelStarts()
        {
            Main main = LevelScene.Build(1);
            Run(40);
            System.IO.File.WriteAllText("/tmp/state.txt", "ship=" + Main.shipAction + " p=" + Main.p.transform.position + " hp=" + Main.p.getHp());
            System.IO.File.WriteAllText("/tmp/log.txt", log.ToString());
            Assert.DoesNotContain("Error", log.ToString());
        }
    }
}
