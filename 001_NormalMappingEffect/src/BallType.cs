namespace NormalMappingEffect
{
    /// <summary>
    /// poolball.mytype values of the cue ball and the black.
    /// </summary>
    public static class BallType
    {
        public const int white = 2;
        public const int black = 3;
    }

    /// <summary>
    /// The in-hand range in which the cue ball is placed by hand straight away.
    /// </summary>
    public static class WhiteRange
    {
        public const poolscreen.inhandrange golable = poolscreen.inhandrange.wholetable;
    }
}
