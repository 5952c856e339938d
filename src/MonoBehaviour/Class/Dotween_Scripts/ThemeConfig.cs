/*
 * A serializable theme entry: a numeric type, an alias and a letter SpriteConfig.
 */
using System;

[Serializable]
public class ThemeConfig
{
    public int type;
    public string alias;
    public SpriteConfig abc;
}
