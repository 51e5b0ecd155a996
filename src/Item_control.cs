/*
 * Shows a pickup item: SetStutasName stores the name, sets the item image from PickUpInterface,
 * and picks a number image from the count SurvivalShopInterface returns.
 */
using UnityEngine;

public class Item_control : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer number_sprite;
    public string stutas_name;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetStutasName(string name)
    {
        stutas_name = name;
        GetComponent<SpriteRenderer>().sprite = PickUpInterface.GetItemImage(name);
        SetNumberSprite();
    }

    private void SetNumberSprite()
    {
        // A count of -1 hides the number, and otherwise the image index is count + 1 (count 2
        // shows image 3). A number hidden here stays hidden on later calls.
        switch (SurvivalShopInterface.GetStutasCount(stutas_name))
        {
            case (-1):
                number_sprite.enabled = false;
                break;
            case (0):
                number_sprite.sprite = PickUpInterface.GetItemImage(1);
                break;
            default:
                number_sprite.sprite = PickUpInterface.GetItemImage(SurvivalShopInterface.GetStutasCount(stutas_name) + 1);
                break;
        }
            
    }

    public void SetBoxNotEnable()
    {
        // The item stops colliding and is no longer pulled by gravity.
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().gravityScale = 0f;
    }
}
