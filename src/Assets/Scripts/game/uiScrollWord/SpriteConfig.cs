/*
 * A ScriptableObject that holds a sprite array and finds a sprite by name, ignoring case, or
 * returns null when no name matches.
 */
using UnityEngine;

public class SpriteConfig : ScriptableObject
{
    public Sprite[] sprites;

    public Sprite GetSprite(string letter)
    {
        foreach (Sprite sprite in sprites)
        {
            if (sprite.name.ToUpper() == letter.ToUpper())
                return sprite;
        }
        return null;
    }
}
