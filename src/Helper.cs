using UnityEngine;

public static class Helper
{
    private static readonly Color[] palette =
    {
        new Color(0.16f, 0.5f, 0.73f),
        new Color(0.15f, 0.68f, 0.38f),
        new Color(0.56f, 0.27f, 0.68f),
        new Color(0.83f, 0.33f, 0f),
    };
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// A background colour picked at random from the palette.
    /// </summary>
    public static Color GetColor()
    {
        return palette[random.Next(palette.Length)];
    }
}
