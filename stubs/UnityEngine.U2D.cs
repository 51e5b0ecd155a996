// Stand-in for Unity's UnityEngine.U2D sprite atlas: the art is missing, so each asked sprite is
// a blank Sprite carrying the asked name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
