/// <summary>An enum that provides convenient accessor for common aspect ratios, where the value is the literal numeric equivalent of the ratio</summary>
public enum AspectRatio
{
    /// <summary>Aspect ratio of 4:3</summary>
    Aspect4by3 = 43,

    /// <summary>Aspect ratio of 3:2</summary>
    Aspect3by2 = 32,

    /// <summary>Aspect ratio of 16:9</summary>
    Aspect16by9 = 169,

    /// <summary>Aspect ratio of 16:10</summary>
    Aspect16by10 = 1610,
}
