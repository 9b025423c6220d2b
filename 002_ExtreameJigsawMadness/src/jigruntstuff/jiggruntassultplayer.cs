/*
 * Extends the assault player with a timed scattershot fire-rate boost, plus a ribbon trail and
 * sparkle emitter that follow the player while lives remain. The trail is created on the first
 * update with lives left and moved on later updates.
 */
using Microsoft.Xna.Framework;
using HexyTrench;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ExtreameJigsawMadness.particals;

namespace ExtreameJigsawMadness.jigruntstuff
{
    public class JigGruntassultplayer : assultplayer
    {
        public float scattershottimer;
        public bool scattershot;
        public jigRibbonTrail2D mytrail;
        /// <summary>
        /// One emitter per player, built at construction from the shared sparkle particle set.
        /// </summary>
        public jigpartemmitter myemitter = new jigpartemmitter(jigProgram.sparkleparticles, 25f, Vector3.Zero);
        public override void update(GameTime gameTime)
        {
            if (scattershot)
            {
                rateoffire = 0.08f;
                if (scattershottimer > 0f)
                {
                    // The elapsed time is converted to seconds, so a 16 ms frame subtracts 0.016
                    // from the timer.
                    scattershottimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    scattershot = false;
                }
            }
            if (lives > 0)
            {
                // The first update only creates the trail and registers it with the shared ribbon
                // component; colour, radius and position are applied from the next update on.
                if (mytrail ==null)
                {
                    mytrail = new jigRibbonTrail2D(playerposition);
                    jigProgram.jiggameribbonComp.AddTrail(mytrail);
                    mytrail.idledeastoy = false;
                }
                else
                {
                    mytrail.StartColor = myplayercoloure;
                    mytrail.EndColor = Color.Violet;
                    mytrail.DefaultRadius = 90f;
                    mytrail.Position = playerposition;

                    myemitter.Update(gameTime, playerposition);
                }
            }
        }
    }
}
