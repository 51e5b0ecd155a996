/*
 * Lets a moving bullet child reset its parent's bullet function, destroy its game object, or
 * remove just this component.
 */
using UnityEngine;

public class bullet_child_destroy : MonoBehaviour
{
    /// <summary>
    /// Replaced by SetDefaultFunction; until then SetReset acts on this default instance.
    /// </summary>
    Bullet_function parent_bullet_Function = new Bullet_function();

    public void SetDefaultFunction(Bullet_function parent_bullet)
    {
        parent_bullet_Function = parent_bullet;
    }

    public void SetReset()
    {
        parent_bullet_Function.ResetNowfunction("");
    }

    public void SetDestroy()
    {
        Destroy(gameObject);
    }

    public void SetScriptDestroy()
    {
        Destroy(this);
    }
}
