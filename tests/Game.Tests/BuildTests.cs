/*
 * After the hubs start with FIRST_SCEAN as the next scene, each SetChangeFirstNextScean call flips
 * the next scene between the tutorial and the select scene, beginning with the tutorial.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class BuildTests : GameTest
    {
        [Fact]
        public void FirstScreenToggleSwitchesBetweenTutorialAndMenu()
        {
            Host.Hubs();
            SceneManagementInterface.SetInterfaceChangeNextScean("FIRST_SCEAN");
            SceneManagementInterface.SetChangeFirstNextScean();
            Assert.Equal(SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN, SceneManagementInterface.GetNextScean());
            SceneManagementInterface.SetChangeFirstNextScean();
            Assert.Equal(SceneManagementInterface.NEXT_SCEAN.SELECT_SCEAN, SceneManagementInterface.GetNextScean());
            SceneManagementInterface.SetChangeFirstNextScean();
            Assert.Equal(SceneManagementInterface.NEXT_SCEAN.TUTORIAL_SCEAN, SceneManagementInterface.GetNextScean());
        }
    }
}
