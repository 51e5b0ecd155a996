/*
 * Moves itself to the named layer at start, then sets any Rigidbody2D entering its trigger to a
 * fixed velocity, (0, 30) by default.
 */
using UnityEngine;

public class Sample_up_vel : MonoBehaviour
{
    /// <summary>レイヤ設定</summary>
    [SerializeField] private string layer_num = "object";

    /// <summary>速度（インスペクタ表示）</summary>
    [SerializeField] private Vector2 vel = new Vector2(0,30);

    // Start is called before the first frame update
    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer(layer_num);
    }

    void OnTriggerEnter2D(Collider2D collision)//トリガー接触時
    {
        if (collision.gameObject.GetComponent<Rigidbody2D>())
        {
            // The velocity is replaced outright, not added to.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = vel;
        }
    }

   
}
