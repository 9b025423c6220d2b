using Microsoft.Xna.Framework;

namespace NormalMappingEffect
{
    /// <summary>
    /// One player of a team: the pad it plays with (controlmethod 1-4 is the pad plus one, 5 a
    /// remote or computer player), its group of balls and the shot state. A computer player owns
    /// its poolaiplayer and lets it play the shot from update.
    /// </summary>
    public class player
    {
        public string playername;
        public poolscreen mygamescreen;
        public int controlmethod;
        public bool aiplayer;
        public poolaiplayer myai;
        public bool teamset;
        public int myballcolors;
        public int ballsleft;
        public bool pottedblack;
        public int shotsleft;
        public int visits;
        public float poweramount = 3f;
        public bool powerdown;
        public bool holdinga;

        public void update(GameTime gameTime)
        {
            if (aiplayer)
            {
                if (myai == null)
                {
                    myai = new poolaiplayer();
                    myai.mygamescreen = mygamescreen;
                    myai.myplayer = this;
                }
                myai.update(gameTime);
            }
        }
    }
}
