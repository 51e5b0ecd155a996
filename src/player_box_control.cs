/*
 * Holds a player object as its child. SetDefault assigns the ID, the tint and the parent, and each
 * physics step polls jump and, once it is set, releases the player through SetMoving.
 */
using UnityEngine;
public partial class player_box_control : MonoBehaviour
{
    public int playerID = -1;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Call this before a jump arrives, because SetMoving relies on playerID and child_object.
    /// </summary>
    public void SetDefault(int ID, GameObject player_object)
    {
        playerID = ID;

        this.gameObject.GetComponent<SpriteRenderer>().color = PlayerInterface.GetPlayerColor(playerID);
        player_object.transform.SetParent(this.gameObject.transform);

        child_object = player_object;
    }

    // 毎フレーム処理
    void FixedUpdate()
    {
        SetCommandVariation();
        if (jump)
        {
            SetMoving();
        }
    }
}
