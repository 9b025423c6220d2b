using Microsoft.Xna.Framework;

namespace NormalMappingEffect
{
    /// <summary>
    /// The pool settings kept in gamesettings\gamesettings.xml: HUD placement for widescreen and
    /// normal displays, tutorial and help flags, and the pause menu's options.
    /// </summary>
    public struct poolgamesettingsave
    {
        public float hudoffset;
        public Vector2 hudxy;
        public float hudoffsetnormal;
        public Vector2 hudxynormal;
        public bool playedtutioral;
        public bool showedhelp;
        public bool showdepthoffield;
        public bool stopmusic;
        public bool raisehold;
    }
}
