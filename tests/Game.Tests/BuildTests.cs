using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class BuildTests
    {
        [Fact]
        public void FirstScreenToggleSwitchesBetweenTutorialAndMenu()
        {
            Engine.Reset();
            SceneManagementInterface.NEXT_SCEAN before = SceneManagementInterface.GetNextScean();
            SceneManagementInterface.SetChangeFirstNextScean();
            SceneManagementInterface.NEXT_SCEAN after = SceneManagementInterface.GetNextScean();
            Assert.NotEqual(before, after);
            SceneManagementInterface.SetChangeFirstNextScean();
            Assert.Equal(before, SceneManagementInterface.GetNextScean());
        }
    }
}
