/*
 * Gives the player who collected a crate one random power-up on the grunt-assault screen,
 * announcing it with a sound cue. A first roll of 0–99 below 25 adds a smart bomb if the player
 * holds fewer than three. Otherwise a second roll splits evenly between ten seconds of rapid fire
 * and ten seconds of scattershot.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using HexyTrench;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using ExtreameJigsawMadness.pieces;

namespace ExtreameJigsawMadness.jigruntstuff
{
    public class jiggruntassultcrate:gruntassultweaponscrate
    {
        public override void addpowerup(int playernumber)
        {


            // With no gameplay screen attached, collecting the crate gives nothing.
            if (mygameplaysreen != null)
            {
                Jiggruntassultscreen currentscreen = (Jiggruntassultscreen)mygameplaysreen;
                Random randomgenerator = new Random();


                int randomnumber = randomgenerator.Next(100);
                // A player already holding three bombs always falls through to the second roll.
                if (randomnumber < 25 && currentscreen.currentplayers[playernumber].bombs < 3)
                {
                    currentscreen.soundBank.PlayCue("smartbomb");
                    currentscreen.currentplayers[playernumber].bombs++;
                    return;
                }

                randomnumber = randomgenerator.Next(100);
                if (randomnumber < 50)
                {
                    currentscreen.soundBank.PlayCue("rapidfire");
                    currentscreen.currentplayers[playernumber].rapidfiretime = 10f;
                }

                else
                {
                    currentscreen.soundBank.PlayCue("scattershot");
                    // Scattershot fields exist only on JigGruntassultplayer, so this cast requires
                    // that player type.
                    JigGruntassultplayer musplayer = (JigGruntassultplayer)currentscreen.currentplayers[playernumber];
                    musplayer.scattershot = true;
                    musplayer.scattershottimer = 10f;
                }
            }
        }
    }
}
