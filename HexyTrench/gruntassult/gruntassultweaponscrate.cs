using Microsoft.Xna.Framework;

namespace HexyTrench
{
    /// <summary>
    /// A weapons crate that falls from dropdawnhight onto position3D; the first live player to
    /// touch it once it has landed gets addpowerup.
    /// </summary>
    public class gruntassultweaponscrate
    {
        public GameScreen mygameplaysreen;
        public Vector3 position3D;
        public float dropdawnhight = 0f;
        // Seconds a landed crate waits before it goes.
        public float timeleft = 15f;
        public bool dead = false;

        /// <summary>
        /// Ten seconds of rapid fire.
        /// </summary>
        public virtual void addpowerup(int playernumber)
        {
            GruntassultScreen currentscreen = mygameplaysreen as GruntassultScreen;
            if (currentscreen != null)
            {
                currentscreen.soundBank.PlayCue("rapidfire");
                currentscreen.currentplayers[playernumber].rapidfiretime = 10f;
            }
        }
    }
}
