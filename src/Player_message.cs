/*
 * Gives each owner its own copy of a message canvas prefab, keeps that copy at the owner's
 * position, and forwards message requests to its Canvas_message_Player component. Awake creates
 * the copy, so every other method depends on Awake having run. TextInterface builds the texts from
 * bullet parameters or status names. Flight pattern and size details come from the
 * BattlePlayerInterface dictionaries keyed by the shooting object.
 */
using UnityEngine;

public class Player_message : MonoBehaviour
{
    /// <summary>
    /// Sorting order given to the copied canvas.
    /// </summary>
    private int sorting_layer = 5;

    [SerializeField]
    private GameObject message_canvas;
    private GameObject message_canvas_now;

    private Canvas_message_Player message_Player;


    void Awake()
    {
        message_canvas_now = Instantiate(message_canvas);
        message_Player = message_canvas_now.GetComponent<Canvas_message_Player>();
        message_canvas_now.GetComponent<Canvas>().sortingOrder = sorting_layer;
    }

    public void SetDefault(int ID)
    {
        // Appends the ID to the prefab name, so ID 3 yields "<prefab name>_3".
        message_canvas_now.name = message_canvas.name + "_" + ID.ToString();
    }

    public void SetDestroyMessage()
    {
        Destroy(message_canvas_now);
    }

    /// <summary>
    /// Moves the canvas copy to the owner during each physics step.
    /// </summary>
    private void FixedUpdate()
    {
        message_canvas_now.transform.position = gameObject.transform.position;
    }

    public void SetOpenMessagePlatformObject(Entity_Bullet_list.Param param, int color_ID, GameObject ShootingObject)
    {
        message_Player.SetOpenMessagePlatformObject(TextInterface.GetAttackNameText(param), color_ID, BattlePlayerInterface.GetBulletControlFromDictionary(ShootingObject).object_flightPattern, BattlePlayerInterface.GetBulletParamFromDictionary(ShootingObject).Size);
    }

    public void SetOpenMessagePickUpObject(Entity_Bullet_list.Param param, int ID, GameObject ShootingObject)
    {
        message_Player.SetOpenMessagePickUpObject(TextInterface.GetAttackNameText(param), ID, BattlePlayerInterface.GetBulletControlFromDictionary(ShootingObject).object_flightPattern);
    }

    /// <summary>
    /// Uses the pick-up display with the lift's size added, whereas SetOpenMessagePickUpObject
    /// sends no size.
    /// </summary>
    public void SetOpenMessageLiftUpObject(Entity_Bullet_list.Param param, int ID, GameObject ShootingObject)
    {
        message_Player.SetOpenMessagePickUpObject(TextInterface.GetAttackNameText(param), ID, BattlePlayerInterface.GetBulletControlFromDictionary(ShootingObject).object_flightPattern, BattlePlayerInterface.GetBulletParamFromDictionary(ShootingObject).Size);
    }

    public void SetOpenMessage(Entity_Bullet_list.Param param,int ID)
    {
        message_Player.SetOpenMessageStandard(TextInterface.GetAttackNameText(param), ID);
    }

    public void SetOpenMessageDamage(Entity_Bullet_list.Param param ,float Attack_point,int ID)
    {
        message_Player.SetOpenMessageStandard(TextInterface.GetAttackScoreText(param, Attack_point), ID);
    }

    public void SetStandardMessage(int ID, string onetime_name)
    {
        message_Player.SetOpenMessageStandard(TextInterface.GetStringPlayerStatusText(onetime_name), ID, onetime_name);
    }

    /// <summary>
    /// Passes -1 as the ID and reuses the text as the third argument, where SetStandardMessage
    /// passes the status name.
    /// </summary>
    public void SetStandardFormalMessage(string message_text)
    {
        message_Player.SetOpenMessageStandard(message_text, -1, message_text);
    }
}
