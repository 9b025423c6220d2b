using Microsoft.Xna.Framework;

namespace HexyTrench
{
    /// <summary>
    /// A Grunt Assault bullet. velocity is a unit direction; GruntassultScreen moves it at
    /// shotspeed and drops it once it leaves the play area. Grunts test the shots themselves.
    /// </summary>
    public class assultshot
    {
        public bool dead = false;
        public Vector3 position3D;
        public Vector3 velocity;
        // Index of the player who fired it.
        public int myteam;
        public float pitch;
        public float yaw;
        public float roll;
        public GameScreen mygameplaysreen;
    }
}
