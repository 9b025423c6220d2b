namespace HexyTrench {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("HexyTrench.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to end this session?.
        /// </summary>
        public static string ConfirmEndSession {
            get {
                return ResourceManager.GetString("ConfirmEndSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to leave this session?.
        /// </summary>
        public static string ConfirmLeaveSession {
            get {
                return ResourceManager.GetString("ConfirmLeaveSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to quit this game?.
        /// </summary>
        public static string ConfirmQuitGame {
            get {
                return ResourceManager.GetString("ConfirmQuitGame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Session.
        /// </summary>
        public static string CreateSession {
            get {
                return ResourceManager.GetString("CreateSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must sign in with a gamer profile that may play online..
        /// </summary>
        public static string ErrorGamerPrivilege {
            get {
                return ResourceManager.GetString("ErrorGamerPrivilege", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A network error occurred..
        /// </summary>
        public static string ErrorNetwork {
            get {
                return ResourceManager.GetString("ErrorNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This session is full..
        /// </summary>
        public static string ErrorSessionFull {
            get {
                return ResourceManager.GetString("ErrorSessionFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The session could not be found..
        /// </summary>
        public static string ErrorSessionNotFound {
            get {
                return ResourceManager.GetString("ErrorSessionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This session is not joinable..
        /// </summary>
        public static string ErrorSessionNotJoinable {
            get {
                return ResourceManager.GetString("ErrorSessionNotJoinable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is everyone ready?.
        /// </summary>
        public static string Everyoneready {
            get {
                return ResourceManager.GetString("Everyoneready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Sessions.
        /// </summary>
        public static string FindSessions {
            get {
                return ResourceManager.GetString("FindSessions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave Session.
        /// </summary>
        public static string LeaveSession {
            get {
                return ResourceManager.GetString("LeaveSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string MessageBoxUsage {
            get {
                return ResourceManager.GetString("MessageBoxUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Working....
        /// </summary>
        public static string NetworkBusy {
            get {
                return ResourceManager.GetString("NetworkBusy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sessions were found..
        /// </summary>
        public static string NoSessionsFound {
            get {
                return ResourceManager.GetString("NoSessionsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Player Match.
        /// </summary>
        public static string PlayerMatch {
            get {
                return ResourceManager.GetString("PlayerMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quit Game.
        /// </summary>
        public static string QuitGame {
            get {
                return ResourceManager.GetString("QuitGame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume Game.
        /// </summary>
        public static string ResumeGame {
            get {
                return ResourceManager.GetString("ResumeGame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Link.
        /// </summary>
        public static string SystemLink {
            get {
                return ResourceManager.GetString("SystemLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Start at any time to pause..
        /// </summary>
        public static string anytime {
            get {
                return ResourceManager.GetString("anytime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Buy Game.
        /// </summary>
        public static string buygame {
            get {
                return ResourceManager.GetString("buygame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose where your game saves and high scores are kept..
        /// </summary>
        public static string chosestorage {
            get {
                return ResourceManager.GetString("chosestorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controls.
        /// </summary>
        public static string control {
            get {
                return ResourceManager.GetString("control", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credits.
        /// </summary>
        public static string credits {
            get {
                return ResourceManager.GetString("credits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Put back the default HUD settings?.
        /// </summary>
        public static string defaultsettings {
            get {
                return ResourceManager.GetString("defaultsettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit without saving.
        /// </summary>
        public static string exitnosave {
            get {
                return ResourceManager.GetString("exitnosave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HUD.
        /// </summary>
        public static string hud {
            get {
                return ResourceManager.GetString("hud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HUD overlap.
        /// </summary>
        public static string hudoverlap {
            get {
                return ResourceManager.GetString("hudoverlap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the HUD with the left stick..
        /// </summary>
        public static string hudstment {
            get {
                return ResourceManager.GetString("hudstment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left and right choose the picture..
        /// </summary>
        public static string instructions {
            get {
                return ResourceManager.GetString("instructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left and right choose the number of cuts..
        /// </summary>
        public static string instructions2 {
            get {
                return ResourceManager.GetString("instructions2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You were removed from the session..
        /// </summary>
        public static string kicked {
            get {
                return ResourceManager.GetString("kicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the circles into the corners of your screen..
        /// </summary>
        public static string movecircles {
            get {
                return ResourceManager.GetString("movecircles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign in with a profile that can use the Marketplace to buy the game..
        /// </summary>
        public static string nomarketplace {
            get {
                return ResourceManager.GetString("nomarketplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string normalai {
            get {
                return ResourceManager.GetString("normalai", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick Match.
        /// </summary>
        public static string quickmatch {
            get {
                return ResourceManager.GetString("quickmatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading data....
        /// </summary>
        public static string readingdata {
            get {
                return ResourceManager.GetString("readingdata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save and quit.
        /// </summary>
        public static string saveandquit {
            get {
                return ResourceManager.GetString("saveandquit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a picture and the number of cuts..
        /// </summary>
        public static string selectai {
            get {
                return ResourceManager.GetString("selectai", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A player signed out. Returning to the main menu..
        /// </summary>
        public static string signedout {
            get {
                return ResourceManager.GetString("signedout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage Device.
        /// </summary>
        public static string storagedevier {
            get {
                return ResourceManager.GetString("storagedevier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The storage device was removed. Returning to the main menu..
        /// </summary>
        public static string strageremoved {
            get {
                return ResourceManager.GetString("strageremoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tutorial Lobby.
        /// </summary>
        public static string tutiorallobby {
            get {
                return ResourceManager.GetString("tutiorallobby", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A valid storage device is needed..
        /// </summary>
        public static string valid {
            get {
                return ResourceManager.GetString("valid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press A for versus, or B for co-op..
        /// </summary>
        public static string verseco {
            get {
                return ResourceManager.GetString("verseco", resourceCulture);
            }
        }
    }
}
