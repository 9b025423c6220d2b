/*
 * Holds the shared state of the pool game screen (camera, lighting and shadow, HUD and fade
 * timers, turn, tournament, network and avatar fields) that the partial class reads and writes
 * between frames, together with a few helpers. A name picker returns a random display name for an
 * AI opponent. Ball nomination walks the balls list using players, playerturn, teamplayersnumber
 * and currentgametype, and stores the chosen ball in the nomination fields. Two spline paths for
 * camera position and look target are built into the cameracurve fields and drawn as lines through
 * basicEffect. A light view-projection matrix is fitted around cameraFrustum for shadow mapping.
 */
#region Using Statements
using System;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using HexyTrench;
#endregion

namespace NormalMappingEffect
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    public partial class poolscreen : GameScreen
    {
        #region Fields

        public int lastcameramode = 0;
        private float dpadtimer = 0;
        private float dpadtimermax = 1.6f;
        private bool tryingtobuygame = false;
        private float rotationpower = 0;
        private bool cancledaicam = false;
        private bool hittrycatch = false;
        private Vector3 currentcameraposition;
        private bool storedlastcameramode = false;
        public RenderTargetCube RefCubeMap;
        private TextureCube EnvironmentMap;
        private bool finedetailmode = false;
        private EffectParameter arcadescreentexture;
        private Texture2D[] arcadescreen1;
        private bool setlights = false;
        #endregion

        /// <summary>
        /// Fills a fresh list on every call and returns one entry at a uniform index.
        /// Random.Next(Count) yields 0 to Count-1, so with 14 entries when female is false, or 10
        /// when it is true, every entry can be returned and the index never runs past the end. The
        /// bool only chooses which list gets filled.
        /// </summary>
        public string getainame(bool female)
        {
            Random random = new Random();
            List<string> possiblenames = new List<string>();
            if (female == false)
            {
                possiblenames.Add("Washington Irving");
                possiblenames.Add("Irving Washington");
                possiblenames.Add("John Yossarian");
                possiblenames.Add("Milo Minderbinder");
                possiblenames.Add("Doctor Daneeka");
                possiblenames.Add("Lieutenant Nately");
                possiblenames.Add("Hungry Joe");
                possiblenames.Add("Kid Sampson");
                possiblenames.Add("Orr");
                possiblenames.Add("Sergeant Towser");
                possiblenames.Add("Tom Harlow");
                possiblenames.Add("Dan Fenwick");
                possiblenames.Add("Sam Corbett");
                possiblenames.Add("Ben Ashdown");
    
            }
            else
            {
                possiblenames.Add("Emma");
                possiblenames.Add("Becky");
                possiblenames.Add("Nurse Cramer");
                possiblenames.Add("Luciana");
                possiblenames.Add("Mrs. Scheisskopf");
                possiblenames.Add("Mrs. Daneeka");
                possiblenames.Add("Victoria");
                possiblenames.Add("Kuma");
                possiblenames.Add("Kate");
                possiblenames.Add("Julia");
    
            }
            return possiblenames[random.Next(possiblenames.Count)];

        }
        /// <summary>
        /// Replaces both camera curves with new six-point splines and draws each as 50 short line
        /// segments with the current basicEffect technique. Whatever curves the fields held before
        /// are discarded.
        /// </summary>
        private void drawcurve()
        {
            cameracurve = new poolCurve3D();
            // Time keys run from 0 to 50 in steps of 10. The sample index d below uses the same
            // scale, so d and d+1 sample one time unit apart, giving five segments between
            // neighbouring points.
            cameracurve.AddPoint(new Vector3(600, 60, 200), 0);
            cameracurve.AddPoint(new Vector3(600, 70, 100), 10);
            cameracurve.AddPoint(new Vector3(300, 70, -200), 20);
            cameracurve.AddPoint(new Vector3(-900, 165, -700), 30);
            cameracurve.AddPoint(new Vector3(-700, 140, -200), 40);
            cameracurve.AddPoint(new Vector3(0, 100, 0), 50);

            // The look-at curve uses the same six time keys as the position curve, so one time
            // value gives a camera position and the point it faces.
            cameracurvelookat = new poolCurve3D();
            cameracurvelookat.AddPoint(new Vector3(600, 60, 210), 0);
            cameracurvelookat.AddPoint(new Vector3(580, 70, 150), 10);
            cameracurvelookat.AddPoint(new Vector3(700, 80, -110), 20);
            cameracurvelookat.AddPoint(new Vector3(400, 140, -700), 30);
            cameracurvelookat.AddPoint(new Vector3(100, 100, 400), 40);
            cameracurvelookat.AddPoint(new Vector3(0, 50, 600), 50);

            // Tangents are set only after all six points are in, and before any GetPointOnCurve
            // call below.
            cameracurvelookat.SetTangents();
            cameracurve.SetTangents();

            // d is declared outside the pass loop and is not reset per pass. On the first pass it
            // walks 0 to 49, so the segments cover keys 0 to 50.
            int d = 0;
            foreach (EffectPass pass in ScreenManager.basicEffect.CurrentTechnique.Passes)
            {
               
                // The pass is applied before its lines are drawn, so the line geometry is rendered
                // with that pass's render state.
                pass.Apply();
            for (int c = 0; c < 50; c++)
            {

                drawline(cameracurve.GetPointOnCurve(d), cameracurve.GetPointOnCurve(d+1));
                drawline(cameracurvelookat.GetPointOnCurve(d), cameracurvelookat.GetPointOnCurve(d + 1));
                d++;
            }
            }


        }
        private void setupintropass()
        {

        }
        /// <summary>
        /// Advances nomanatedball to the next ball the current player may nominate and stores it in
        /// nomanatedpoolball. If the scan to the end of balls finds nothing, it wraps to the start
        /// by recursing. nomanatedballindex counts every call, recursive ones included, so once it
        /// passes 30 the method returns without changing the selection. This caps the recursion
        /// when no ball qualifies.
        /// </summary>
        private void getnextnomanatedball(int index)
        {
            // After a game ends, or after more than 30 calls, the current nomination is left as it
            // is.
            if (gameover || nomanatedballindex > 30)
            {
                return;
            }
                // The scan starts one past the current ball, so repeated calls step through
                // eligible balls instead of re-picking the same one.
                nomanatedball++;
                if (nomanatedball > balls.Count)
                {
                    nomanatedball = 0;
                }
                nomanatedballindex++;
                {
                    for (int c = nomanatedball; c < balls.Count; c++)
                    {
                        poolball ball1 = (poolball)balls[c];
                        // The first filter admits a ball if its type matches the player's colours,
                        // if the player has no colours yet, or if the player's colours are set and
                        // none are left. The current player is players[playerturn,
                        // teamplayersnumber[playerturn]], meaning the active member of the team
                        // whose turn it is.
                        if (ball1.mytype == players[playerturn, teamplayersnumber[playerturn]].myballcolors || players[playerturn, teamplayersnumber[playerturn]].teamset == false || (players[playerturn, teamplayersnumber[playerturn]].teamset) && players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0)
                        {
                            // The second filter always excludes the white ball. The black is
                            // admitted only once the player's colours are set with zero balls
                            // left, and not in nine-ball. For example, a player on stripes with
                            // two left skips white and black and takes the next stripe. With zero
                            // left and not in nine-ball, the black qualifies.
                            if ((ball1.mytype != BallType.white && ball1.mytype != BallType.black) || ((players[playerturn, teamplayersnumber[playerturn]].teamset) && players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0 && currentgametype != gametype.nineball && ball1.mytype == BallType.black))
                            {
                                nomanatedball = c;
                                // Resetting ballscale to ballscalemax (10) restarts the size of
                                // the highlight for the newly chosen ball.
                                ballscale = ballscalemax;
                                nomanatedpoolball = ball1;
                                return;
                            }
                        }

                    }

                    // -1 makes the increment at the start of the recursive call land on 0, so the
                    // rescan begins at the first ball.
                    nomanatedball = -1;
                    getnextnomanatedball(index);

                    return;
                }
        }

        ///////////////////////////////////////////////
        ///Camera 
        ///
        public int nomanateedpocket = 0;
        /// <summary>
        /// The ball chosen by the nomination scan. It is set together with nomanatedball, which
        /// holds its index into balls.
        /// </summary>
        public poolball nomanatedpoolball;

        public int nomanatedball = 0;
        /// <summary>
        /// ballscale is set to this value each time the nomination scan picks a ball.
        /// </summary>
        float ballscalemax = 10;
        float ballrotation = 0;
        float ballrotationmax = 6;
        float ballscale = 0;
        float nomanatedscalemax = 10;
        float nomanatedrotation = 0;
        float nomanatedrotationmax = 6;
        float nomanatedscale = 0;

        float outlinescalemax = 10;
        float outlinerotation = 0;
        float outlinerotationmax = 6;
        float outlinescale = 0;

        
        private Vector3 lerpcameralookat;
        private Vector3 lerpcamraposition;

        private Vector3 cameralookat;
        private Vector3 cameraup;
        private Vector3 lerpcameraup;

        private Vector3 cuecamerlocation;
        private Vector3 whitecamerlocation;

        private float lerpcameratime = 0;
        private float lerpcameramax = 1;
        private float backupspincameraRotation = 0;
        public float spincameraRotation = 0;
        private float spinlerptime = 0;
        private float spinlerptimemax = 1;
        private Vector3 topdowncamerapanpoint = new Vector3();
        public Vector3 cameraposition = new Vector3();
        /// <summary>
        /// Built by drawcurve with time keys 0 to 50. cameracurvelookat shares those keys, so one
        /// time samples a position and its target together.
        /// </summary>
        private poolCurve3D cameracurve;
        private poolCurve3D cameracurvelookat;

        #region Graphics Data
        DOFType dofType;
        #endregion
        #region DepthOfField Variables
        float focalDistance = 7;
        float focalWidth = 20;
        /// <summary>
        /// The wanted focus values start equal to the current ones, so the two pairs agree at
        /// startup.
        /// </summary>
        float wantedfocalDistance = 7;
        float wantedfocalWidth = 20;
        #endregion

        public bool lookatarcade;
        private float arcadelookamount = 0.0f;


        public bool livegame = false;
        public bool activesystem = false;

        private bool shownbasiccontrolls = false;

        public bool loadedcontent = false;
        bool drawintropass1 = false;

        private Vector3[] intropass1camerapoints;

        private Vector3[] intropass1cameralookatpoints;
        private float[] intropassmovetimes;

        private float intropassmovetime = 0f;


        bool drawleftrightshot = false;
        private float leftrighttimer = 0;
        private float leftrighttimermax = 2;

        #region saving tracking
        bool playedhelp = false;
        #endregion

        bool nomanatepocket = true;
        int nomanatedballindex = 0;
        int balltype = 0;
        bool changednomanatedball = false;
        bool changednomanatedpocket = false;

        /// <summary>
        /// Sized for exactly three points.
        /// </summary>
        public Vector3[] firsttripoints = new Vector3[3];

        bool onlyonplayerleft = false;

        bool showaistuff = false;

        public gametype currentgametype;

        float spinamount = 0f;
        bool tornuy = false;

        private int tornyround = 0;
        private int hightornyround = 0;
        public int tornyroundmax = 3;
        bool firsttornymatch = false;
        bool playerswontorny = false;

        public int tragactorymode = 0;

        bool ballinhand = true;

        public bool onbreak = true;
        public bool placingwhite = true;
        bool finishedplacingwhite = true;
        bool gamestarted = false;
        bool gotontoblackthisturn = false;
        bool teamonlastball = false;
        bool playedfoul = false;
        bool ballpottedthisturn = false;
        bool noballshit = false;
        bool addnewcueball = false;
        public bool twoballetypespotted = false;
        bool drawtowballsmenu = false;
        float twoballsmenufade = 0;
        private int currentlowestballnumber = 0;
        public poolball currentlowestball;

        float ballholderhight = 0;
        float ballholdertimer = 0;
        float ballholdertimermax = 5;
        bool raiseholder = false;
        #region multiplayer

        public NetworkSession networkSession;
        #endregion

        public int ailevel;
        private AvatarDescription[] aiavatarDescription = new AvatarDescription[2];

        private Texture2D ballholdertexture;
        public List<actor> Allactors = new List<actor>();
        /// <summary>
        /// balls holds actor references. The nomination scan casts each entry to poolball and
        /// compares its mytype, so entries there are expected to be poolball instances.
        /// </summary>
        public List<actor> balls = new List<actor>();
        public List<actor> pottedballsballs = new List<actor>();

        /// <summary>
        /// pockets and pocketsaimers are both sized six, one slot each.
        /// </summary>
        public pocket[] pockets = new pocket[6];

        public Vector3[] pocketsaimers = new Vector3[6];

        private Model outline;


        bool chipmode = false;
        float backspinamount = 0;
        private float cuehight = 100;
        public float maxpower = 330;
        private float power = 3;

        #region test gui
        bool showbasiccontrolls = false;
        bool startedbasiccontrolls = false;
        #endregion

        private Texture2D shadowMap;
        private Matrix lightViewProjection;
        private float gameovertimer = 0;
        float gameovertimermax = 3;
        private int cameramode = 0;

        public Texture2D lastframe;
        public bool fouled = false;
        public int winner = 0;
        /// <summary>
        /// One entry per team. Each entry selects the second index into players for that team, as
        /// in players[playerturn, teamplayersnumber[playerturn]].
        /// </summary>
        private int[] teamplayersnumber = new int[2];
        private int[] hightestplayernumber = new int[2];
        public SpriteBatch spriteBatch;
        public bool waitingfdorballstostop = false;
        public ContentManager Content;
        private GraphicsDeviceManager graphics;

        public poolball cueball;
        public float xamount;
        public float yamount;
        public float zamount;
        public poolball firstballpotted;
        public poolball firstballhit;
        public bool teamssetthisturn;
        public Texture2D[] ballstexture;
        public bool gameover = false;


        #region models
        public Model booth1;
        private Model satdownpersonguide;
        private Model satdownpersonguidefemale;
        private Model winebottles;
        public Model fan;
        public Model ceiling;
        #region new models
        public Model windows;

        private Model clockhand;

        public Model woodfloor;
        public Model windowssecond;
        private Texture2D ticktexture;
        int helpdisplay = 0;
        private bool startedhelp = false;
        private float fanrotation = 0;
        #endregion
        #endregion
        #region new parts
        public Vector3 cuedirection;
        #endregion
        #region gui
        private Texture2D tinywhitesquare;
        private Texture2D stopwatchtexture;
        private Texture2D arrowtexture;
        private Texture2D[] helpscreentextures;
        public bool ballsmoving = false;
        public SpriteFont spriteFont;
        public int playerturn = 0;

        public player[,] players;
        public Vector2 hudcornor = new Vector2(60, 10);
        private string hudmessage = "If you can read this message press start and adjust the HUD position";
        private float hudfadeamount = 0;
        private float hudfadeamountmax;
        private bool hudfadeout = true;
        private float hudalphaamount = 0;
        #endregion
        public float cuepoweramount = 0;
        public float cuerotation = 0;
        public CollisionManager mycollisionmanager;

        public Model model, ballmodel, tablecollision, poolcue;

        float lightRotation = 0;
        private float gelapsedametime = 0;

        int cnumber;

        #region shadow mapping
        public Matrix collisioneshtransform;

        EffectParameter LightViewProj;

        BoundingBox lightBox;

        /// <summary>
        /// The split shadow render targets, maps, and the three-element splitlightViewProjection
        /// and frustumSlices arrays are sized to match shadowsplits (3).
        /// </summary>
        RenderTarget2D[] splitshadowRenderTarget;
        public Texture2D[] splitshadowMaps;
        BoundingFrustum shadowbf;
        private Vector2[] lightClipPlanes;

        #endregion
        #region avatars
        AvatarRenderer avatarRenderer;
        AvatarAnimation waveAnimation;
        AvatarAnimation celebrateAnimation;
        private List<int> rightArmBones;
        private int avatartoget = 0;
        private bool getnewavatarresults = false;
        #endregion
        public SpriteBatch spritebatch;
        public SpriteFont floatingnumberfont;

        Effect circleeffectbackwards;
        EffectParameter circlepercentbackwards;


        #region controller textures
        Texture2D abuttontexture;
        Texture2D ybuttontexture;
        Texture2D xbuttontexture;
        Texture2D bbuttontexture;
        Texture2D leftthumbsticktexture;
        Texture2D rightthumbsticktexture;
        Texture2D backbuttontexture;
        Texture2D lefttriggertexture;
        Texture2D righttriggertexture;
        #endregion

        private float connectcontrollerfade = 0;
        private bool disconnectedcontroller = false;
        string disconnectedname = "Corvin";

        public PlayerIndex menupauser;
        public PlayerIndex helpshower;
        public bool anyonecancelhelp = false;
        private StorageDevice backupstorage;

        public Texture2D fadetexture;
        #region tourny types
        float tornyfade;
        public bool tornyfadeout = true;
        bool wontorny = false;
        bool rematchfadeout = false;
        float rematchfade = 0;
        string winnername = "test";
        bool wantsrematch = false;
        bool wantsrematchother = false;

        float gameovertextfade;
        float gameovertextfademax = 1;

        float gameoverfadetextwait = 0;

        bool placingwhitefadeout = false;
        float placingwhitefade = 0;
        float placingwhitefademax = 1;
        bool camerafadeout = true;
        float camerafade = 0;
        bool startedcamerafade = false;
        #endregion
        #region controll screens
        bool showncameracontrolls = false;
        bool drawcameracontrolsthisturn = false;

        bool shownplacingwhitecontrolls = false;
        bool drawplacingwhitecontrolsthisturn = false;
        bool shownplacingwhitecontrols = false;

        bool drawbasiccontrolsthisturn = false;

        bool fullfadeout = true;
        float fullfade = 0;
        private bool arrowpulseup = false;
        private float arrowpulseamount = 1;
        private float arrowpulseamountmin = 0.8f;
        private float arrowpulseamountmax = 1.2f;
        #endregion
        #region basic offsreen
        bool basicfadeout = false;
        float basicfade = 0;
        float basicfademax = 1;

        Texture2D controlsscreen;
        Texture2D controlsscreencontrols;

        bool controlscreenslideon = false;
        float controlscreenoffset = -600;
        #endregion
        public bool drawcontroilscreen = false;
        bool gotballinhand = false;
        #region fadeout images

        float ballinhandfade = 0.0f;

        float versesfade;
        bool versesfadeout;

        float gameoverfade;
        public bool gameoverfadeout;

        float roundfade;
        bool roundfadeout;
        float multiplayertimer = 30;
        bool playedbleep = false;
        float timertestnumber = 5;

        float stopwatchfade = 1;
        bool stopwatchfadeout = false;
        bool playedstopwatchbleap = false;

        bool recivedsatartmatch = false;
        #endregion
        #region sliderting text
        float drawcancalcamfade = 0;
        private List<poolslidingtext> currentslidindtext = new List<poolslidingtext>();
        public List<poolslidingtext> floatingslidindtext = new List<poolslidingtext>();

        float slidindtextaddtime = 0;
        float slidindtextaddtimemax = 0.1f;
        #endregion
        private Vector4 lightColor = new Vector4(1, 1, 1, 1);
        private Vector4 ambientLightColor = new Vector4(0.2f, 0.2f, 0.2f, 1);
        private float shininess = 0.3f;
        private float specularPower = 4;
        /// <summary>
        /// cameraArc, cameraRotation and cameraDistance each hold four values. The backed* arrays
        /// below have the same length, so they can hold a copy of all three.
        /// </summary>
        private float[] cameraArc = new float[4];
        private float[] cameraRotation = new float[4];
        private float[] cameraDistance = new float[4];
        private bool rotateLight = true;
        /// <summary>
        /// Built from Matrix.Identity, so until it is replaced it is the unit clip volume, x and y
        /// in [-1,1] and z in [0,1]. CreateLightViewProjectionMatrix then fits the light to that
        /// small box.
        /// </summary>
        private BoundingFrustum cameraFrustum = new BoundingFrustum(Matrix.Identity);

        public Matrix[] splitlightViewProjection = new Matrix[3];
        /// <summary>
        /// This starting value is overwritten by CreateLightViewProjectionMatrix each time that
        /// method runs.
        /// </summary>
        public Vector3 lightDir = new Vector3(1.0f / 3.0f, 0.2666667f, 0.8666667f);

        /// <summary>
        /// Matches the seven-element lightpositions array that follows.
        /// </summary>
        private int numberoflights = 7;
        private Vector3[] lightpositions = new Vector3[7];
        /// <summary>
        /// Sixteen effects, one slot per index 0 to 15.
        /// </summary>
        private Effect[] balleffects = new Effect[16];

        public Color screencolor = Color.Purple;

        // Vertex buffer and index buffer to draw circle
        VertexBuffer circlebuffer;
        IndexBuffer roadIb;
        VertexDeclaration basiceffectvertexdec;

        float shuveamount = 0;
        public bool shoveup = false;


        private float hightbonus = 0.0f;
        private float testhight = -90;
        private Matrix view;
        /// <summary>
        /// Identity * scale * translation applies the 0.04 scale first, then the move. A table
        /// vertex at (100, 0, 0) lands at (4, 10, 0), and the offset of 10 is not shrunk by the
        /// scale.
        /// </summary>
        private Matrix tablematrix = Matrix.Identity * Matrix.CreateScale(0.04f) * Matrix.CreateTranslation(new Vector3(0, 10, 0));
        private Matrix projection;

        Vector3 startpos = new Vector3(-66, -20, -92);
        Vector3 endpos = new Vector3(55, -22, -92);

        // pos tub
        private Matrix pubbackgroundmatrix = Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(new Vector3(8, 43.6f, 7)) * Matrix.CreateScale(1.7f);


        float FieldOfView;
        float AspectRatio;

        float introcameratimer = 0;
        float introcameratimermax = 2;
        bool lerpoutofintrocamera = false;
        bool lerpintoofintrocamera = false;

        bool drawlongintropass = false;

        float longintropasstimer = 0;
        float longintropasstimermax = 5;
        float introfadeintime = 0;
        float introfadeintmax = 1;
        float lerptolongintrocameratime = 0;
        float lerptolongintrocameratimemax = 2;
        Texture2D depth1Texture;
        bool showstartuphelp = true;
        #region tourny types
        bool rematch = false;
        #endregion
        float forceplacingwhitetimer = 0;
        float forceplacingwhitetimermax = 1f;
        float covreedtimer = 0;
        float covreedtimermax = 0.5f;
        bool covered = false;

        Thread backgroundThread;
        EventWaitHandle backgroundThreadExit;
        bool backgroudthreadstarted = false;
        bool loadingavatars = false;
        bool swappingavatars = false;
        Philambiantavatarrender[] nextplayersavatars;
        public Philambiantavatarrender[] playersavatars;

        public Vector3 lastcueballpos = new Vector3();
        Vector3 lastcueballposlook = new Vector3();
        float cuecameralerptime = 0;
        float cuecameralerptimemax = 1;

        Vector3 lastwhitecueballposlook = new Vector3();
        float ballcameralerptime = 0;
        float ballcameralerptimemax = 1;

        bool setlastcueballlookat = false;

        bool settableenviro = false;
        int mainballsupdate;
        int ballreflectionupdate;
        int mainballsupdatetimer = 0;

        bool cuesetlights = false;

        /// <summary>
        /// Three shadow splits, matching the three-element splitlightViewProjection and
        /// frustumSlices arrays. zSplits holds one value more than this count.
        /// </summary>
        int shadowsplits = 3;
        Philambiantavatarrender[] ambientavatars;

        private int ballsenviro;

        /// <summary>
        /// Distance of the far clip plane in world units.
        /// </summary>
        float farclip = 2400;
        Cue ambientsoundcue;

        BoundingFrustum viewfr;

        public VertexPositionNormalTexture[] tablevertices;
        public short[] tableindices;
        private float[] zSplits = new float[4];

        /// <summary>
        /// The 71 is only the initial capacity. The list starts empty and grows past 71 if needed.
        /// </summary>
        private List<Matrix> finalBoneTransforms = new List<Matrix>(71);


        private int currenthelpscreenmax = 1;
        private int currenthelpscreen = 0;

        private bool helpaddedthisturn;


        private bool startedgameoverpass = false;

        RenderTarget2D shadowTarget;

        Model glassesmodel;
        Model glassesmodelwindow;
        Model SkySphere;
        Effect SkySphereEffect;

        EffectParameter SkySphereEffectview;
        EffectParameter SkySphereEffectprojection;
        #region split ballenviro map
        private EffectTechnique lightingdepth;
        private EffectTechnique lightingoptmised;
        private EffectTechnique lightingnormal;
        #endregion

        float multicuehidetimer = 0;
        float multicuehidetimermax = 0.8f;
        float gameovershowtimer = 0;
        float gameovershowtimermax = 2;
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        private Model arrowmodel;
        //Audio stuff
        public AudioEngine audioEngine;
        public WaveBank waveBank;
        public SoundBank soundBank;
        public Texture2D circleoverlay;
        public Texture2D circlebackground;
        public Texture2D circlecueball;
        public Texture2D nameback;

        public poolocttreee.poolOcttree myoctree;
        public colissionface[] colissiontris;

        DepthOfFieldPostPocessor postProcessor;
        RenderTarget2D colorRT;
        RenderTarget2D depthRT;
        RenderTarget2D cubedepthSB;
        poollight[] lights;

        Texture2D redtexture;
        Texture2D yellowtexture;
        bool avatarerset = false;

        private Color[] colors = new Color[8];

        /// <summary>
        /// Constants for placing the light: height, circle radius and rotation speed.
        /// </summary>
        private const float LightHeight = 600f;
        private const float LightRotationRadius = 800;
        private const float LightRotationSpeed = 0.5f;
        #region async stuff
        public IAsyncResult[] avatarresults = new IAsyncResult[2];
        public bool[] waitingforavatar = new bool[2];




        /// <summary>
        /// A BlendState constructed with no settings, so it holds the default BlendState values
        /// until changed.
        /// </summary>
        private BlendState depthbufferstate = new BlendState();

        Model arcadescreen;

        float aracdescreentimer = 0;
        float aracdescreentimermax = 2;

        public int arcadescreenmode = 0;
        public int wantedarcademodescreen = 0;

        #endregion
        public Vector3 aitargetpoint;
        public Vector3 testhitpoint;
        Cue cuecharge;
        SphereMesh ballmesh;

        #region Initialization

        /// <summary>
        /// Sets transition times of one second both on and off, so the screen takes one second to
        /// fade in and one to fade out.
        /// </summary>
        public poolscreen()
            : base()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(1);

        }

        Model pooltableglass;

        bool loadedavatars = false;
        #endregion

        #region Handle Input

        public Effect shadoweffect;

        private KeyboardState lastKeyboardState;
        private GamePadState lastGamePadState;
        private KeyboardState currentKeyboardState;
        private GamePadState currentGamePadState;

        #endregion

        #region Update and Draw

        #region XNA interface
        #region Network

        /// <summary>
        /// One writer and one reader are created with the screen and reused, not allocated per
        /// packet.
        /// </summary>
        private PacketWriter packetWriter = new PacketWriter();
        private PacketReader packetReader = new PacketReader();

        private int framesBetweenPackets = 6;
        private int framesSinceLastSend = 0;

        bool enablePrediction = true;
        bool enableSmoothing = true;
        bool waitingatstart = false;
        bool otherplayeratstart = false;
        bool networkstartedmatch = false;
        bool sentnetworkstartedpacket = false;
        float networkstartedtimer = 0;
        float networkstartedtimermax = 3;
        private string errorMessage;
        NetworkQuality networkQuality;
        public AvatarDescription remoteavatar;      
        bool sentsatartmatch = false;
        float waitingatstartresenttimer = 0;
        float waitingatstartresenttimermax = 2;
        bool resendwaitingatstartresenttimer = false;
        private bool waitingforvisitendturn = false;
        private AnimationPlaybackMode animationPlaybackMode;
        #endregion
        #endregion
        #region trajectory dragging
        //various settings
        bool waitingtillballsstopmovingtoupdatelastpower = false;
        //led to predict the ball pos, there for we dont need to wait on the other players ball pos
        bool usepredticion;
        bool waittillballsmoving;
        int trajectorylevel = 0;

        float lastsetpower = 0;

        float backupcameradist = 0f;
        float backupcameraarc = 0f;
        #endregion
        public bool aiholdinga = false;
        float shoveaddamount = 0f;
        public bool resetballtimer = false;

        public bool pullbackandshoot = false;
        public int callshotsmode = 0;
        public int controlmethod = 0;
        bool readytoswapavatars;

        public foulmode currentfoulmode;
        public inhandrange currentinhandrange;

        public ballsucker[] myballsucker;

        public float currentSmoothing;

        // State of the cue ball on the local network peer.
        public cuestate cuesimulationState;
        public cuestate cuepreviousState;
        public cuestate cuedisplayState;

        bool pullingbacktoshoot = false;

        bool updatewhite = false;
        #endregion
        #region Draw

        bool twoshotscarry = true;

        #region Camera
        bool blendcameraback = false;
        float lerpcameraarc = 0;
        float lerpcameradistance = 0;
        float lerpcamerarotation = 0;
        float lerpcameratimermax = 1;
        float lerpcameratimer = 0;

        private bool backedupcamera = false;
        /// <summary>
        /// Same four-element length as cameraArc, cameraDistance and cameraRotation, so all camera
        /// settings can be copied across at once.
        /// </summary>
        float[] backedcamerarotation = new float[4];
        float[] backedcameradistance = new float[4];
        float[] backedcameraarc = new float[4];
        #endregion

        /// <summary>
        /// Frustums for each split.
        /// </summary>
        private BoundingFrustum[] frustumSlices = new BoundingFrustum[3];
        #endregion

        /// <summary>
        /// Builds an orthographic view-projection that covers cameraFrustum from a fixed light
        /// direction. The frustum corners are expressed in light space and boxed, the light is
        /// placed on the box's far face, and the box size becomes the projection extents. It also
        /// writes the normalized direction back into lightDir, so other code reading lightDir
        /// afterwards sees this value.
        /// </summary>
        private Matrix CreateLightViewProjectionMatrix()
        {
            // (100, 200, 200) has length 300, so after normalizing it is (1/3, 2/3, 2/3).
            lightDir = new Vector3(100, 200, 200);
            lightDir.Normalize();

            // A view at the origin sets only the orientation. Measuring the corners in it gives
            // their extents along and across the light direction.
            Matrix lightview = Matrix.CreateLookAt(Vector3.Zero, -lightDir, Vector3.Up);

            Vector3[] frustumcorners = cameraFrustum.GetCorners();
            for (int i = 0; i < frustumcorners.Length; i++)
            {
                // After this loop the corners are in light-view space, where -Z points along
                // -lightDir, the direction the light travels.
                frustumcorners[i] = Vector3.Transform(frustumcorners[i], lightview);
            }

            BoundingBox cornerbox = BoundingBox.CreateFromPoints(frustumcorners);

            // The box size becomes the orthographic width, height and depth range below.
            Vector3 boxsize = cornerbox.Max - cornerbox.Min;
            Vector3 halfboxsize = boxsize * 0.5f;

            // X and Y are centred on the box, and Z is set to the minimum, the face farthest along
            // the light's travel. The whole box therefore lies at positive Z, behind the light's
            // eye.
            Vector3 lightposition = cornerbox.Min + halfboxsize;
            lightposition.Z = cornerbox.Min.Z;
            // The inverse of the light view turns that light-space point back into world space,
            // giving a real position for the second look-at.
            lightposition = Vector3.Transform(lightposition, Matrix.Invert(lightview));

            // Same orientation as the first view, but moved, so the box now spans view Z from 0 to
            // boxsize.Z.
            Matrix lightviewmatrix = Matrix.CreateLookAt(lightposition, lightposition - lightDir, Vector3.Up);
            // The near plane is negative (-boxsize.Z) because the box lies behind the eye. Its
            // view depths run from -boxsize.Z to 0, which fits inside [-boxsize.Z, boxsize.Z]. A
            // positive near plane would clip the whole box.
            Matrix lightprojection = Matrix.CreateOrthographic(boxsize.X, boxsize.Y, -boxsize.Z, boxsize.Z);

            // In XNA's row-vector order, view then projection, so points are moved into light
            // space before they are projected.
            return lightviewmatrix * lightprojection;
        }
    }
}
