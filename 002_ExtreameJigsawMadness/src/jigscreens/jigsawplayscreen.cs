/*
 * Records the run's score in a saved high-score table and draws the final game-over panel for the
 * jigsaw play screen. Save loads or creates an XML high-score file in the single-player storage
 * container and updates it from totalscore. One player is ranked into a ten-entry table, while two
 * to four players replace that count's record outright. getplayername supplies the gamer tags for
 * those records. drawfinalgameoverscreen slides a tinted panel in from the left or out to the
 * right using the shared loading-slide flags and timer, then draws the summary text over it.
 */
#region Using Statements
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Collections.Generic;

using HexyTrench;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using ExtreameJigsawMadness.pieces;
#endregion

#region jigsaw Level

namespace ExtreameJigsawMadness.jigscreens
{
	/// <summary>
	/// the puzzle part that the player plays on.
	/// </summary>
	public partial class jigsawplayscreen : jigsawbasescreen
	{
		#region Variables
		/// <summary>
		/// Only the preferred back-buffer size is read here, to centre the game-over panel and to
		/// place its off-screen start and end points.
		/// </summary>
		GraphicsDeviceManager graphics;
		ContentManager content;
		ContentManager backcontent;
		
		/// <summary>
		/// Every game-over line is measured with this font before drawing, and that width is what
		/// centres the line on the panel.
		/// </summary>
		public SpriteFont floatingnumberfont;
		
		/// <summary>
		/// The game-over draw wraps all of its draws in a single Begin/End pair on this batch.
		/// </summary>
		public SpriteBatch spritebatch;
		
		public AudioEngine audioEngine;
		public WaveBank waveBank;
		public SoundBank soundBank;
		
		Texture2D basictexture;
		
		
		float secondtimer30;
		float secondtimer60;
		
		bool wastrialmode;
		
		float drawmultipliedscore;
		bool gamepaused;
		bool lostlife;
		bool srunkheart;
		bool drainxp;
		float drainxptarget;
		float coolfadetime;
		float startingxpamountdrain;
		
		float srunkhearttimer;
		
		float totalmultiplyedscore;
		float totalmultiplyedscorepool;
		
		int xpmultiplier;
		int xpmultiplierdraw;
		
		float totalamountscorecd;
		float xpafterscore;
		float xpaftertimeleft;
		
		float starttimer;
		bool startready;
		float colorchangetimer;
		bool colorchanged;
		bool setcolorchange;
		
		
		#region board images!
		public Texture2D messagebackgroundtexture;
		public Texture2D messageboxlefttexture;
		public Texture2D messageboxrighttexture;
		
		public Texture2D buttonATexture;
		public Texture2D buttonBTexture;
		public Texture2D buttonXTexture;
		public Texture2D buttonYTexture;
		
		Texture2D padlocktexture;
		
		Texture2D baseimage;
		
		Texture2D piecetexture;
		

		
		Texture2D loadingspin;
		bool outofimages;
		
		jigsawpiece[] draworder;
		Texture2D handtexture;
		Texture2D handtextureclosed;
		Texture2D controlsscreen;
		Texture2D controlsscreencontrols;
		
		bool controlscreenslideon;
		bool drawcontroilscreen;
		
		public bool gameover;
		
		bool playerwon;
		
		Texture2D[] randomtextures;
		
		int maxdrawnumer;
		int createnewtexturesteps;
		
		
		/// <summary>
		/// Held false while the game-over panel slides in, and set true once the slide-in finishes.
		/// </summary>
		bool startadding;
		float startaddingtimer;
		/// <summary>
		/// Save and getplayername index this by player number and read controllmethod and
		/// myplayerindex, so it needs an entry for each player counted by numberofplayers.
		/// </summary>
		jigsawplayer[] currentplayers;

		bool nextpuzzleboardready;
		Texture2D newbackgroundimage;
		Texture2D nextimage;
		jigsawpiece[,] nextpuzzleboard;
		int nextpuzzleboarderoffsetx = 128;
		int nextpuzzleboarderoffsety = 128;
		
		bool classicmode;
		int texturesloaded;
		
		bool addedlevel;
		
		bool backgroudthreadstarted;
		RenderTarget2D jigsawcutter;
		bool startedbackgroundtimer;
		#endregion

		#region grid
		int gridx = 0;
		int gridy = 0;
		float gridaddtime = 0.002f;
		public Texture2D circleoverlay;
		public Texture2D circlebackground;
		public Texture2D xpbar;
		public Texture2D xpbarfill;
		
		#endregion
		#region Player

		KeyboardState oldstate;
		MouseState oldmousestate;
		
		#endregion

		#region drawn numbers
		float drawdot;
		bool eplayed10;
		bool eplayed9 ;
		bool eplayed8 ;
		bool eplayed7;
		bool eplayed6 ;
		bool eplayed5;
		bool eplayed4 ;
		bool eplayed3 ;
		bool eplayed2 ;
		bool eplayed1;
		bool incombo;
		public int combo;
		public int highestcombo;
		public float combotime;
		int xpbardrawlevel;
		bool waitingforcolorchange;
		bool arrowpulseup ;
		int testerlevel ;
		Texture2D crosstexture;
		Texture2D startexture ;
		#region Numbers
		Texture2D number3texture ;
		Texture2D number2texture ;
		Texture2D number1texture ;
		Texture2D gotexture;
		Texture2D ticktexture;
		float backgroundtexturesweep;
		
		Texture2D cooltimertexture;
		Texture2D cooltimerfill;
		#endregion

		#endregion

		#region Draw Numbers
		Cue addscorecue;
		
		Vector2 basetexturelocation = new Vector2(352, 336);
		
		public bool gamestarted;
		Effect circleeffect;
		Effect circleeffectbackwards;
		EffectParameter circlepercent;
		EffectParameter circlepercentbackwards;
		
		public Texture2D iconbackgroundtexture;
		public Texture2D cooleffecttexture;
		public Texture2D tickboxtexture;
		public Texture2D hudfilltexture;
		public Texture2D hudfilltexturetop;
		public Texture2D fadetexture;
		public Texture2D circletexture;
		public Texture2D masktexture;
		
		public ExtreameJigsawMadness.pieces.jigsawpiece[,] currentboard;
		
		public float fadetime;
		
		float floatingnumberaddtime;
		bool boardready;
		
		public bool playedendsound;
		
		Texture2D skullandcrossbones;
		
		float droppicestimer;
		
		List<jigsawpiece> picestodrop;
		
		Texture2D cornortexture;
		Texture2D topbottomtexture;
		Texture2D leftrighttexture;
		
		float slidindtextaddtime;
		int scoretoadd;
		
		float fadeboardintimer;
		bool boardedfadedin;
		
		float hudalphaamount;
		
		public bool demomode;
		
		Texture2D hearttexture;
		
		float startpoptimer;
		bool builddroplist;
		#endregion
		
		bool played3;
		bool played2 ;
		bool played1;
		int currentlevel ;
		bool addedgetreadytext ;
		bool addscoretolevelscore ;
		bool popfiished;
		bool showgameoverscreen;
		float gameoverscreentimer;
		float gameoverdisplayscore;
		bool addcombotolevelcombo;
		bool addscoretolevelcombo ;
		float gameoverdisplaycombo;
		bool addedcombostar;
		int numberofpuzzelscompleted ;
		bool addlefttolevelleft;
		float gameoverdisplayleft ;
		bool addedleftstar;
		public float displaytimelefttdrain;
		public float displaytimepool;
		public float screenpulseup;
		public bool screenpulseupbool ;
		float displayfinalxp;
		float nexttimepool;
		public bool drainxpearned;
		public bool drainscoreerned;
		public bool drainplaytime;
		
		public float nextplaytime;
		public float nextplaytimedisplay;
		public float autolocktimer ;
		bool showlockhint;
		
		Texture2D backgroundtexture;
		
		bool addedscorestar;
		
		Texture2D[] mainsettextures;
		int numberofmainsettextures;
		Texture2D overlaytexture;
		
		Color[,] maintexturesdata;
		
		float controllstimer;
		
		bool addtimetoleveltime;
		float gameoverdisplaytime;
		bool addedtimestar;
		
		/// <summary>
		/// Written to the high-score file cast to int, so the fraction is dropped, and shown on the
		/// game-over panel rounded by the "0" format.
		/// </summary>
		float totalscore;
		float hiddentotalexpool;
		
		private puzzleselectscreen currentselectscreen;
		
		float startingxp;
		float currentxp;
		float displaycurrentxp;
		float displayxptoadd;
		float totaldisplayxptoadd;
		
		public int starstodraw;
		public int starstonextleveldraw;
		int levelmoveamounts ;
		float displaytotalscore ;
		float basetotalscore;
		float displaytotalscoreaddpool;
		bool autoplay;
		
		Texture2D[] topbottomsettextures;
		int numberoftopbottomtextures;
		Color[,] topbottomtexturesdata;
		
		float totalcombinedscore;
		int currentstars;
		float timetaken;
		int starsearned;
		
		float startimetime;
		float startbackgroundloadtimer;
		
		Thread backgroundThread;
		EventWaitHandle backgroundThreadExit;
		bool loadnexttexture;
		
		bool movinggameoverscreen;
		bool slideon;
		float gameoverslideontimer;
		/// <summary>
		/// Held in seconds and turned into a TimeSpan for the hours:minutes:seconds line on the
		/// game-over panel.
		/// </summary>
		float totalplaytime;
		
		/// <summary>
		/// True while the panel is sliding; the direction comes from loadingslideon.
		/// </summary>
		bool movingloadingscreen;
		/// <summary>
		/// True means slide in from the left, false means slide out to the right; it is set back to
		/// true after a slide-out, so the next slide is a slide-in.
		/// </summary>
		bool loadingslideon;
		/// <summary>
		/// Counts seconds through the current slide and is set back to 0 when a slide ends,
		/// whichever way it went.
		/// </summary>
		float loadingslideontimer;
		
		bool outlinepulseup ;
		/// <summary>
		/// Cleared when a slide-out finishes, on the same frame the draw returns without drawing
		/// anything.
		/// </summary>
		bool drawloadingscreen ;
		Cue electrosound;
		bool playedping;
		
		Texture2D[] leftrightsettextures;
		int numberofleftrighttextures;
		Color[,] leftrighttexturesdata;

		bool showncontrols;
		
		/// <summary>
		/// Advanced by 3.4 per second of frame time each time the game-over panel draws.
		/// </summary>
		float piecerotation;
		bool gotonscoreboard;
		bool canskipgameoverscreen;
		bool sethighestscore;
		
		/// <summary>
		/// Shown as wantedlevel+1, so a value of 0 reads "Final Level: 1".
		/// </summary>
		int wantedlevel;
		bool startedgameoverslide;
		#endregion
		
		public bool controllerdisconnected;
		public int disconnectedindex;
		
        #region Groups
    void mergegroup(piecegroup group1, piecegroup group2) {
      }
  #endregion
  /// <summary>
  /// Loads the high-score file, or creates it with a default table, then merges this run's
  /// totalscore into it and writes it back. The result is also kept in
  /// jigProgram.jigsavedhighscores. If reading or writing fails, the file is deleted and the method
  /// returns early without recording the score.
  /// </summary>
  public void Save() {
   // Starts as an empty save and is replaced by the deserialized one when the file reads cleanly.
   HexyTrench.gruntassultsavefile tempsave = new HexyTrench.gruntassultsavefile();
   var storageDevice = HexyTrench.Program.currentgameinfostorage.singleplayerstorage;
   // The container is opened once here and disposed before each return below, including the
   // failure paths.
   var storageContainer = HexyTrench.Program.OpenContainer(storageDevice, HexyTrench.Program.titlename);
   // The folder is created on first use so that OpenFile with FileMode.Create further down has a
   // directory to write into.
   if (!storageContainer.DirectoryExists("\\jigsaves\\")) {
    storageContainer.CreateDirectory("\\jigsaves\\");
   }
   string filename = "\\jigsaves\\jigsavedfile.xml";
   if (storageContainer.FileExists(filename)) {
    Stream stream = storageContainer.OpenFile(filename, FileMode.Open, FileAccess.Read);
    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(HexyTrench.gruntassultsavefile));
    try {
     // The loaded table is also published right away, so the shared copy matches the file before
     // this run's score is merged.
     tempsave = (HexyTrench.gruntassultsavefile)serializer.Deserialize(stream);
     jigProgram.jigsavedhighscores = tempsave;
     stream.Close();
    } catch {
     stream.Close();
     storageContainer.DeleteFile(filename);
     storageContainer.Dispose();
     return;
    }
   } else {
    // With no file present, a default table is built: a single-player record, records for two,
    // three and four players with their names, and a ten-entry single-player list.
    tempsave.singleplayerhighscore = 123;
    tempsave.grunthighscorename = "Sam Porter";
    tempsave.twoplayernames = new string[2];
    for (int i = 0; i < 2; i++) {
     if (i == 0) {
      tempsave.twoplayernames[i] = "Jigsaw Ace";
     } else if (i == 1) {
      tempsave.twoplayernames[i] = "Dan Fields";
     }
    }
    tempsave.twoplayerhighscore = 3823050;
    tempsave.threeplayernames = new string[3];
    for (int i = 0; i < 3; i++) {
     if (i == 0) {
      tempsave.threeplayernames[i] = "Jigsaw Ace";
     } else if (i == 1) {
      tempsave.threeplayernames[i] = "Dan Fields";
     } else if (i == 2) {
      tempsave.threeplayernames[i] = "Ben Carter";
     }
    }
    tempsave.threeplayerhighscore = 5435567;
    tempsave.fourplayernames = new string[4];
    for (int i = 0; i < 4; i++) {
     if (i == 0) {
      tempsave.fourplayernames[i] = "Jigsaw Ace";
     } else if (i == 1) {
      tempsave.fourplayernames[i] = "Dan Fields";
     } else if (i == 2) {
      tempsave.fourplayernames[i] = "Ben Carter";
     } else if (i == 3) {
      tempsave.fourplayernames[i] = "Leo Grant";
     }
    }
    tempsave.fourplayerhighscore = 8390585;
    // Both lists get exactly ten entries in descending score order; the ranking code below reads
    // indexes 9 down to 0 and trims back to ten.
    tempsave.singleplayerscoresnames = new List<string>(10);
    tempsave.singleplayerscoresnumbers = new List<float>(10);
    for (int i = 0; i < 10; i++) {
     if (i == 0) {
      tempsave.singleplayerscoresnames.Add("Jigsaw Ace");
      tempsave.singleplayerscoresnumbers.Add(12558776);
     } else if (i == 1) {
      tempsave.singleplayerscoresnames.Add("Washington Irving");
      tempsave.singleplayerscoresnumbers.Add(9457456);
     } else if (i == 2) {
      tempsave.singleplayerscoresnames.Add("Irving Washington");
      tempsave.singleplayerscoresnumbers.Add(8546807);
     } else if (i == 3) {
      tempsave.singleplayerscoresnames.Add("John Yossarian");
      tempsave.singleplayerscoresnumbers.Add(5546807);
     } else if (i == 4) {
      tempsave.singleplayerscoresnames.Add("Milo Minderbinder");
      tempsave.singleplayerscoresnumbers.Add(3823050);
     } else if (i == 5) {
      tempsave.singleplayerscoresnames.Add("Doctor Daneeka");
      tempsave.singleplayerscoresnumbers.Add(1455684);
     } else if (i == 6) {
      tempsave.singleplayerscoresnames.Add("Lieutenant Nately");
      tempsave.singleplayerscoresnumbers.Add(1086687);
     } else if (i == 7) {
      tempsave.singleplayerscoresnames.Add("Hungry Joe");
      tempsave.singleplayerscoresnumbers.Add(696685);
     } else if (i == 8) {
      tempsave.singleplayerscoresnames.Add("Kid Sampson");
      tempsave.singleplayerscoresnumbers.Add(495665);
     } else if (i == 9) {
      tempsave.singleplayerscoresnames.Add("Orr");
      tempsave.singleplayerscoresnumbers.Add(296625);
     }
    }
    // The default table is written at once, so the file exists before this run's score is merged
    // and written a second time.
    Stream stream2 = storageContainer.OpenFile(filename, FileMode.Create, FileAccess.ReadWrite);
    var serializer2 = new System.Xml.Serialization.XmlSerializer(typeof(HexyTrench.gruntassultsavefile));
    try {
     serializer2.Serialize(stream2, tempsave);
     stream2.Close();
    } catch {
     stream2.Close();
     storageContainer.DeleteFile(filename);
     storageContainer.Dispose();
     return;
    }
    jigProgram.jigsavedhighscores = tempsave;
   }
   // A single player is ranked into the ten-entry list. The record name field is set to that
   // player's tag whatever the score.
   if (numberofplayers == 1) {
    string playername = "";
    // controllmethod 0 takes the gamer signed in on PlayerIndex.One; any other value uses the
    // player's own myplayerindex. With no signed-in gamer the name stays empty.
    if (currentplayers[0].controllmethod == 0) {
     var gamer = SignedInGamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One];
     if (gamer != null) {
      playername = gamer.Gamertag;
     }
    } else {
     {
      var gamer = SignedInGamer.SignedInGamers[currentplayers[0].myplayerindex];
      if (gamer != null) {
       playername = gamer.Gamertag;
      }
     }
    }
    tempsave.grunthighscorename = playername;
    int savelocation = 0;
    // Walks up from the lowest entry and stops at the first one that beats totalscore, inserting
    // just below it. For example, 1,000,000 passes indexes 9, 8 and 7 (696685) and stops at index
    // 6 (1086687), giving slot 7. A score above every entry keeps slot 0.
    for (int i = 9; i >= 0; i--) {
     if (totalscore < tempsave.singleplayerscoresnumbers[i]) {
      savelocation = i + 1;
      break;
     }
    }
    // Inserting pushes the list to eleven entries and RemoveAt(10) drops the lowest. A score below
    // all ten gets slot 10, so it is inserted and removed again, leaving the list as it was.
    try {
     tempsave.singleplayerscoresnumbers.Insert(savelocation, (int)totalscore);
     tempsave.singleplayerscoresnames.Insert(savelocation, playername);
     tempsave.singleplayerscoresnames.RemoveAt(10);
     tempsave.singleplayerscoresnumbers.RemoveAt(10);
    } catch {
    }
   }
   // For two to four players, the record for that player count is replaced with this run's score
   // and names, with no comparison against the stored record.
   if (numberofplayers == 2) {
    tempsave.twoplayerhighscore = (int)totalscore;
    tempsave.twoplayernames = new string[2];
    tempsave.twoplayernames[0] = getplayername(0);
    tempsave.twoplayernames[1] = getplayername(1);
   }
   if (numberofplayers == 3) {
    tempsave.threeplayerhighscore = (int)totalscore;
    tempsave.threeplayernames = new string[3];
    tempsave.threeplayernames[0] = getplayername(0);
    tempsave.threeplayernames[1] = getplayername(1);
    tempsave.threeplayernames[2] = getplayername(2);
   }
   if (numberofplayers == 4) {
    tempsave.fourplayerhighscore = (int)totalscore;
    tempsave.fourplayernames = new string[4];
    tempsave.fourplayernames[0] = getplayername(0);
    tempsave.fourplayernames[1] = getplayername(1);
    tempsave.fourplayernames[2] = getplayername(2);
    tempsave.fourplayernames[3] = getplayername(3);
   }
   // The shared copy is updated before the write, so it holds the new table even if the write
   // below fails.
   jigProgram.jigsavedhighscores = tempsave;
   // FileMode.Create replaces the existing file, so the serialized table is the whole file
   // content.
   Stream stream3 = storageContainer.OpenFile(filename, FileMode.Create, FileAccess.ReadWrite);
   var serializer3 = new System.Xml.Serialization.XmlSerializer(typeof(HexyTrench.gruntassultsavefile));
   try {
    serializer3.Serialize(stream3, tempsave);
    stream3.Close();
   } catch {
    stream3.Close();
    storageContainer.DeleteFile(filename);
    storageContainer.Dispose();
    return;
   }
   storageContainer.Dispose();
  }
        /// <summary>
        /// Returns the gamer tag for the given player slot, or an empty string when no gamer is
        /// signed in on the index it checks. Like Save, controllmethod 0 always resolves to
        /// PlayerIndex.One.
        /// </summary>
        private string getplayername(int playernumber) {
            string playername = "";
            if(currentplayers[playernumber].controllmethod == 0) {
                var gamer = SignedInGamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One];
                if(gamer != null) {
                    playername = gamer.Gamertag;
                }
            } else {
                {
                    var gamer = SignedInGamer.SignedInGamers[currentplayers[playernumber].myplayerindex];
                    if(gamer != null) {
                        playername = gamer.Gamertag;
                    }
                }
            }
            return playername;
        }
		#region Loading Screen
		
		/// <summary>
		/// Draws the game-over panel: three layered, tinted boxes and centred text lines, each with
		/// a one-pixel black shadow under white text. While movingloadingscreen is set, each call
		/// moves the panel a step along its slide using frame time, and the frame that ends a
		/// slide-out draws nothing.
		/// </summary>
		private void drawfinalgameoverscreen(GameTime gametime) {
			float powtotrans = (float)Math.Pow(TransitionPosition,2);
			
			// The slide end points sit 500 pixels past the left and right edges, at the vertical
			// centre of the screen.
			Vector2 offscreenleft = new Vector2(0-500, graphics.PreferredBackBufferHeight/2f);
			Vector2 offscreenright = new Vector2(graphics.PreferredBackBufferWidth+500, graphics.PreferredBackBufferHeight/2f);

			float textureWidth = 800;
			float textureHeight = 325;  
			// Target size over 124 gives the box scales: 800/124 ≈ 6.45 wide and 325/124 ≈ 2.62
			// high.
			float loadingboxScaleX = textureWidth/124;
    		float loadingboxScaleY = textureHeight/124;
    		
    		float boxaddsize = 0.02f;
			
			// The back layer is 2% larger: about 6.58 by 2.67 for the numbers above.
			float backtextureScaleX = loadingboxScaleX + (loadingboxScaleX*boxaddsize);
    		float backtextureScaleY = loadingboxScaleY + (loadingboxScaleY*boxaddsize);
    		
    		// Resting position is the screen centre; the slide code below moves it away from here.
    		Vector2 popboxlocation = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f );
    		
			if(movingloadingscreen == true) {
				
			if(loadingslideon == true) {
				// The slide fraction is timer over loadingslideontimermax. At half the duration
				// the panel sits halfway between the left off-screen point and the centre.
				if(loadingslideontimer < loadingslideontimermax) {
					startadding = false;
					popboxlocation = Vector2.Lerp(offscreenleft,popboxlocation, loadingslideontimer/loadingslideontimermax);
					loadingslideontimer+=(float)gametime.ElapsedGameTime.Milliseconds/1000f;
				} else {
					// When the slide-in ends, the panel stays centred, startadding turns on and
					// the timer goes back to 0.
					movingloadingscreen = false;
					loadingslideon = false;
					startadding = true;
					loadingslideontimer = 0;
				}
			} else {
				// The slide-out moves from the centre towards the right off-screen point by the
				// same fraction.
				if(loadingslideontimer < loadingslideontimermax) {
					popboxlocation = Vector2.Lerp(popboxlocation,offscreenright, loadingslideontimer/loadingslideontimermax);
					loadingslideontimer+=(float)gametime.ElapsedGameTime.Milliseconds/1000f;
					
				} else {
					// A finished slide-out hides the panel and returns before Begin, so no batch
					// is left open.
					drawloadingscreen = false;
					movingloadingscreen = false;
					loadingslideon = true;
					loadingslideontimer = 0;
					return;
				}
			}
		}
			
			// Text alpha is fixed at 1, so the text stays opaque while the panels fade with the
			// slide.
			float loadingalphaamount = 1;
			spritebatch.Begin();
			
			
			// Alpha rises with the timer during the slide-in and falls during the slide-out. While
			// the box is resting, the timer is 0 and loadingslideon is false, so the panels draw at
			// full alpha.
			float hudalphaamount = loadingslideontimer/loadingslideontimermax;
			if(loadingslideon == false) {
				hudalphaamount =1-(loadingslideontimer/loadingslideontimermax); 
			}
			
			// The outer backdrop scales by the sum of the box and back-layer scales, about 13.0 by
			// 5.3, so it extends past the tick box drawn on top of it.
			spritebatch.Draw(iconbackgroundtexture, new Vector2(popboxlocation.X, popboxlocation.Y),null, new Color(new Vector4(screencolor.ToVector3(),hudalphaamount)) * 0.7f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX+backtextureScaleX,loadingboxScaleY+backtextureScaleY), SpriteEffects.None, 0);
			spritebatch.Draw(tickboxtexture, popboxlocation,null, new Color(new Vector4(screencolor.ToVector3(),hudalphaamount)) * 0.99f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX,loadingboxScaleY), SpriteEffects.None, 0);
			
			// Each inner layer takes fixed amounts off both scales and moves down 10 pixels,
			// giving inset panels inside the outer one.
			float amout1x = 0.17f;
			float amout1y = 0.7f;
			Vector2 testerlocation = popboxlocation;
			testerlocation.Y += 10;
			spritebatch.Draw(iconbackgroundtexture, new Vector2(testerlocation.X, testerlocation.Y),null, new Color(new Vector4(screencolor.ToVector3(),hudalphaamount)) * 0.7f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX+backtextureScaleX-amout1x,loadingboxScaleY+backtextureScaleY-amout1y), SpriteEffects.None, 0);
			// The first inset uses the screen colour darkened to 20%, and the second below uses
			// 40%.
			spritebatch.Draw(tickboxtexture, testerlocation,null, new Color(new Vector4(screencolor.ToVector3()*0.2f,hudalphaamount)) * 0.99f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX-amout1x,loadingboxScaleY-amout1y), SpriteEffects.None, 0);
			
			amout1x = 0.37f;
			amout1y = 2.6f;
			testerlocation = popboxlocation;
			testerlocation.Y += 10;
			// This backdrop multiplies the whole colour by the alpha, the alpha channel included,
			// instead of only setting the alpha.
			spritebatch.Draw(iconbackgroundtexture, new Vector2(testerlocation.X, testerlocation.Y),null, new Color((screencolor*hudalphaamount).ToVector4()) * 0.7f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX+backtextureScaleX-amout1x,loadingboxScaleY+backtextureScaleY-amout1y), SpriteEffects.None, 0);
			spritebatch.Draw(tickboxtexture, testerlocation,null, new Color(new Vector4(screencolor.ToVector3()*0.4f,hudalphaamount)) * 0.99f, 0, new Vector2(iconbackgroundtexture.Width/2f, iconbackgroundtexture.Height/2f), new Vector2(loadingboxScaleX-amout1x,loadingboxScaleY-amout1y), SpriteEffects.None, 0);
			
			// Scaled by frame time, so the rate is per second and does not depend on frame rate.
			piecerotation += 3.4f*(float)(gametime.ElapsedGameTime.Milliseconds/1000f);
			
			string displaytext = "GameOver!!!";
			Vector2 titlelocation = new Vector2(0,0);
			Vector2 titleorigin = new Vector2(0,1);
			float titlescale = 1.6f;
			Vector2 centerposition = popboxlocation;
			// The title is centred on both axes using its measured, scaled size, then raised 135
			// pixels.
			centerposition -= (floatingnumberfont.MeasureString(displaytext)*titlescale/2);
			centerposition-=new Vector2(0,135);
			// The black copy drawn at +titleorigin sits one pixel lower, giving a shadow under the
			// white copy drawn next.
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition+titleorigin, new Color(0f,0f,0f,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition,new Color(255,255,255,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			
			titlescale = 1.2f;
			
			displaytext = "Final Level: "+(wantedlevel+1);
			centerposition = popboxlocation;
			centerposition.X -= (floatingnumberfont.MeasureString(displaytext).X*titlescale/2);
			centerposition -=new Vector2(0,95);
			// The level line's Y is stored so the play-time line can be placed 50 pixels below it.
			float startingz= centerposition.Y;
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition+titleorigin, new Color(0f,0f,0f,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition,new Color(255,255,255,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			
			// Only the Hours, Minutes and Seconds parts are shown. For example, 3725 seconds reads
			// 01:02:05.
			TimeSpan finalTime = TimeSpan.FromSeconds(totalplaytime);

			displaytext = "Total PlayTime: "+finalTime.Hours.ToString("00") + ":" + finalTime.Minutes.ToString("00") + ":" + finalTime.Seconds.ToString("00");
			centerposition = popboxlocation;
			centerposition.Y = startingz;
			centerposition+=new Vector2(0,50);
			centerposition.X -= (floatingnumberfont.MeasureString(displaytext).X*titlescale/2);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition+titleorigin, new Color(0f,0f,0f,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition,new Color(255,255,255,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			
			titlescale = 1.3f;
			// The score line is anchored 38 pixels below the panel centre, independent of the
			// lines above it.
			displaytext = "Total Score: "+totalscore.ToString("0");
			centerposition = popboxlocation;
			centerposition.Y +=38;
			centerposition.X -= (floatingnumberfont.MeasureString(displaytext).X*titlescale/2);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition+titleorigin, new Color(0f,0f,0f,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition,new Color(255,255,255,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			
			titlescale = 0.8f;
			
			// The prompt sits 170 pixels below the centre, and its left edge is kept for placing
			// the button icon.
			centerposition.X = popboxlocation.X;
			centerposition.Y =  popboxlocation.Y+170;
			displaytext = "Press A To Contuine";
			centerposition.X -= (floatingnumberfont.MeasureString(displaytext).X*titlescale/2);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition+titleorigin, new Color(0f,0f,0f,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			spritebatch.DrawString(floatingnumberfont, displaytext,centerposition,new Color(255,255,255,loadingalphaamount), 0, titlelocation, titlescale, SpriteEffects.None, 0);
			
			Vector2 buttonamodleoffstion = centerposition;
			// The A button icon is placed 72 pixels right of the prompt's left edge, at 40% scale.
			buttonamodleoffstion.X+=72;
			buttonamodleoffstion.Y-=0;
			
			// TransitionAlpha is cast to int for the icon's alpha, so the icon fades with the
			// screen transition and not with the slide.
			spritebatch.Draw(buttonATexture, buttonamodleoffstion, null, new Color(255,255,255,(int)TransitionAlpha), 0.0f, new Vector2(0,0),0.4f, SpriteEffects.None, 0.0f);
			
			spritebatch.End();
		}
		
		#endregion
	}
}
#endregion
