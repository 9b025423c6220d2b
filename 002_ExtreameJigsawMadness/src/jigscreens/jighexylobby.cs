/*
 * Tutorial lobby with half-second transitions, its own tick-box and text-box textures and a
 * CadetBlue colour. Accepting the confirm message box assigns team colours, stores a four-entry
 * tutorial playlist in the shared game info storage and then starts a slow game load with a
 * tutorialscreen.
 */
using System;
using System.Collections.Generic;
using HexyTrench;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness.jigscreens
{
    public class JigHexylobby:tutoriallobby
    {
        public JigHexylobby(NetworkSession networkSession)
            : base(networkSession)
        {
            
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }
        public override void ConfirmaiMessageBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();
            // The playlist keeps the order of the Add calls: Tutorial1, bunkertut, machineguntut,
            // then artut.
            List<string> playlist=new List<string>();
            string exestantfilename = "Content\\tutorials\\Tutorial1.xml";

            playlist.Add(exestantfilename);
            exestantfilename = "Content\\tutorials\\bunkertut.xml";
            playlist.Add(exestantfilename);
            exestantfilename = "Content\\tutorials\\machineguntut.xml";
            playlist.Add(exestantfilename);
            exestantfilename = "Content\\tutorials\\artut.xml";
            playlist.Add(exestantfilename);
            // The playlist is stored in the static game info before the load call starts.
            HexyTrench.Program.currentgameinfostorage.playlist= playlist;
            ScreenManager.hexyloadgame(true, new tutorialscreen(null));
            
        }
        public override void LoadContent()
        {
            // The textures and colour are set after base.LoadContent, so these are the values in
            // place when this method returns.
            base.LoadContent();
            tickboxtexture = content.Load<Texture2D>(@"textures\newtickbox");
            textboxtexture = content.Load<Texture2D>(@"textures\newiconbackground");
            myscreencoloure = Color.CadetBlue;
        }
        
    }
}
