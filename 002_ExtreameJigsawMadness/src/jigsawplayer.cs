/*
 * Updates one player's cursor each frame. It creates a ribbon trail on first use and keeps the
 * trail and a particle emitter on the cursor while a round is running. It clamps the cursor inside
 * the viewport minus the HUD corner inset. While a piece group is held, it moves every piece in
 * that group by the cursor's movement since the previous update. It plays a "suck" cue once when
 * the held group starts being pulled and a "free" cue when that pull ends. The trail and emitter
 * take Y measured up from the bottom of the back buffer, while the cursor stays in screen
 * coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ExtreameJigsawMadness.particals;

using ExtreameJigsawMadness.jigscreens;

namespace ExtreameJigsawMadness
{
    public class jigsawplayer
    {

        public float suffletimermax = 0.8f;

        public PlayerIndex myplayerindex;
        
        /// <summary>
        /// True while the held group is being pulled, so "suck" plays once at the start of a pull
        /// rather than every frame, and "free" plays only when a pull that played "suck" ends.
        /// </summary>
        public bool sucking = false;

        public Color myplayercoloure = Color.Red;

        public Vector2 mycoursourposition = new Vector2(0, 0);
        /// <summary>
        /// Cursor position at the end of the previous update, after clamping; the drag delta is
        /// measured against it.
        /// </summary>
        public Vector2 lastmycoursourposition = new Vector2(0, 0);

        public int score = 0;

        public int controllmethod = 1;
        public float suffletimer = 0;

        public int currentpiecex;
        public int currentpiecey;

        public bool pickeduppiece = false;
        public GamePadState oldgamnepadstate;

        public bool holdingtriggerleft = false;
        public bool holdingtriggerright = false;

        public jigsawplayscreen mygamescreen;

        public bool overpiece = false;

        /// <summary>
        /// Dragging only happens when both holdingpiece and holdinggroup are true; both are cleared
        /// when the held group becomes locked.
        /// </summary>
        public bool holdingpiece = false;

        public jigsawplayscreen.piecegroup currentgroupholding;

        public jigpartemmitter myemitter = new jigpartemmitter(jigProgram.sparkleparticles, 25,
            Vector3.Zero);

        public jigRibbonTrail2D mytrail = null;

        public bool holdinggroup = false;

        
        public void update(GameTime gameTime)
        {
            // The trail is built on the first update and registered once with the shared ribbon
            // component; Y is flipped against the back-buffer height.
            if (mytrail == null)
            {
                mytrail = new jigRibbonTrail2D(new Vector3(mycoursourposition.X,
                            HexyTrench.Program.graphics.PreferredBackBufferHeight - mycoursourposition.Y, 0));
                jigProgram.jiggameribbonComp.AddTrail(mytrail);
                mytrail.idledeastoy = false;
            }

            this.mytrail.StartColor = this.myplayercoloure;
            this.mytrail.EndColor = Color.Violet;
         
            // The trail and emitter only follow the cursor during a started, unfinished round, and
            // they use the position from before this update's clamp.
            if (mygamescreen.gameover == false && mygamescreen.gamestarted == true)
            {
                this.mytrail.Position = new Vector3(mycoursourposition.X,
                        HexyTrench.Program.graphics.PreferredBackBufferHeight - mycoursourposition.Y, 0);
                myemitter.Update(gameTime, new Vector3(mycoursourposition.X,
                    HexyTrench.Program.graphics.PreferredBackBufferHeight - mycoursourposition.Y, 0));
            }

            Viewport dhaw = HexyTrench.Program.graphics.GraphicsDevice.Viewport;

            // Keeps the cursor inside the viewport, inset by hudcornor on each side, e.g. an
            // 800-wide viewport at X 0 with an inset of 40 clamps X to 40..760.
            mycoursourposition.X = MathHelper.Clamp(mycoursourposition.X, dhaw.X + mygamescreen.hudcornor.X,
                                    (dhaw.X + dhaw.Width) - mygamescreen.hudcornor.X);
            mycoursourposition.Y = MathHelper.Clamp(mycoursourposition.Y, dhaw.Y + mygamescreen.hudcornor.Y,
                                    (dhaw.Y + dhaw.Height) - mygamescreen.hudcornor.Y);

            if (holdingpiece == true)
            {
                // Movement since the last update, e.g. (300,200) last time and (310,195) now gives
                // (10,-5), which is added to each piece's two positions below.
                Vector2 offsetamount = (mycoursourposition - lastmycoursourposition);
                
                if (holdinggroup == true)
                {
                    currentgroupholding.playerholdingpiece = true;

                    // Cue changes are skipped while the group is rotating or has just rotated, so
                    // sucking keeps its old value during rotation.
                    if (currentgroupholding.justrotated == false && currentgroupholding.rotate == false)
                    {
                        if (currentgroupholding.beingpulled == true)
                        {
                            if (sucking == false)
                            {
                                mygamescreen.soundBank.PlayCue("suck");
                                sucking = true;
                            }
                        }
                        else
                        {
                            if (sucking == true)
                            {
                                mygamescreen.soundBank.PlayCue("free");
                            }

                            sucking = false;
                        }
                    }

                    // A locked group is let go instead of moved; clearing both hold flags stops
                    // later updates from dragging it.
                    if (currentgroupholding.locked == false)
                    {
                        for (int i = 0; i < currentgroupholding.grouppieces.Count; i++)
                        {
                            currentgroupholding.grouppieces[i].myposition += offsetamount;
                            currentgroupholding.grouppieces[i].rotatedposituion += offsetamount;
                            currentgroupholding.grouppieces[i].playerholdingpiece = true;
                            currentgroupholding.grouppieces[i].playerholdingpiece = true;
                        }
                    }
                    else
                    {
                        holdinggroup = false;
                        holdingpiece = false;
                    }


                }
                else
                {
                    sucking = false;
                }

            }
            else
            {
                sucking = false;
            }

            // Stored last so the next update's delta covers all cursor movement between calls,
            // measured between clamped positions.
            lastmycoursourposition = mycoursourposition;
        }
    }
}
