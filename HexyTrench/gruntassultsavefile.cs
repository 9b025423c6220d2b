using System.Collections.Generic;

namespace HexyTrench
{
    /// <summary>
    /// The high-score tables, saved as XML: the single-player best and top ten, and the best
    /// team for two, three and four players.
    /// </summary>
    public class gruntassultsavefile
    {
        public int singleplayerhighscore;
        public string grunthighscorename;

        public List<string> singleplayerscoresnames;
        public List<float> singleplayerscoresnumbers;

        public string[] twoplayernames;
        public int twoplayerhighscore;
        public string[] threeplayernames;
        public int threeplayerhighscore;
        public string[] fourplayernames;
        public int fourplayerhighscore;
    }
}
