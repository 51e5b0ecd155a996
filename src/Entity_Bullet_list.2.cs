using UnityEngine;

using static PickUpInterface;
using static UISelectManager;

/// <summary>
/// Asset holding one Param row per bullet kind; bullet_control copies a row into its own field and
/// reads flight pattern, gravity, mass and flags from it.
/// </summary>
public class Entity_Bullet_list : ScriptableObject
{
    public Param[] param;
    [System.Serializable]
    public class Param
    {
        public int ID;
        public string Name;
        public size Size;
        public Color color;
        public string FlightPattern = "Liner";
        public string StatusPattern = "Normal";
        public bool Enable;
        public float Attack_Point;
        public float ExtraAttack;
        public int PlushPoint;
        public int MinusPoint;
        public float Recoil_Force;
        public float Recoil_Distance;
        /// <summary>
        /// Applied straight to Rigidbody2D.mass and gravityScale when the body takes its own param
        /// values; a value of 1 leaves mass unscaled.
        /// </summary>
        public float MassScale = 1;
        public float GravityScale = 45;
        public float SpawnScale = 1;
        public bool Crash;
        public bool Reverse;
        public bool Spin;
        public bool Flip;
        public bool Lifting;
        public bool Armor;
        public bool SingleUse;
    }
}
