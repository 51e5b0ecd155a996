using UnityEngine;

public class StateController_SceneChange : StateMachineBehaviour
{
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The scene switches only after the close animation finishes, so the screen is covered
        // first.
        if (stateInfo.IsName("SceneChangeCanvas_close"))
        {
            SceneManagementInterface.SetSceneChange();
        }
        // After the open animation the transition animation is switched off.
        if (stateInfo.IsName("SceneChangeCanvas_open"))
        {
            SceneManagementInterface.SetAnimationOff();
        }
    }
}
