// Stand-in for ActionCode2D's SpriteGhostTrailRenderer (a sprite ghost-trail effect): a plain
// component that stores the sprite renderer and the id it was given; nothing is drawn.
using UnityEngine;

namespace ActionCode2D.Renderers
{
    public class SpriteGhostTrailRenderer : MonoBehaviour
    {
        public SpriteRenderer ghostSpriteImage;
        public int ghostId;
        public bool isTrailing;

        public void SetGhostSpriteImage(SpriteRenderer spriteRenderer)
        {
            ghostSpriteImage = spriteRenderer;
        }

        public void OnEnable_(int id)
        {
            ghostId = id;
            isTrailing = true;
        }

        public void OnDisable_()
        {
            isTrailing = false;
        }
    }
}
