using Microsoft.Xna.Framework;

namespace HexyTrench
{
    /// <summary>
    /// One ship of Grunt Assault. GruntassultScreen moves it, fires for it and counts its lives;
    /// update is left to the game that hosts the assault, for its own per-player effects.
    /// </summary>
    public class assultplayer
    {
        public Vector3 playerposition = Vector3.Zero;
        public int lives = 3;
        public int bombs = 1;
        public Color myplayercoloure = Color.White;
        // Seconds between shots. Rapid fire halves it while rapidfiretime (seconds) lasts.
        public float rateoffire = 0.12f;
        public float rapidfiretime = 0f;

        // 0 = keyboard, 1-4 = game pad One to Four, as the lobby stores them.
        public int controllmethod = 1;
        public PlayerIndex myplayerindex = PlayerIndex.One;
        public float yaw = 0f;
        public float firetimer = 0f;
        // Seconds of safety after a respawn.
        public float respawntimer = 0f;
        public int score = 0;

        public virtual void update(GameTime gameTime)
        {
        }
    }
}
