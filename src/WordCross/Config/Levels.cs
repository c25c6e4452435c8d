using System;

namespace WordCross.Config
{
    /// <summary>
    /// The levels file: every level in play order.
    /// </summary>
    [Serializable]
    public class Levels
    {
        public LevelModel[] items;
    }

    /// <summary>
    /// One crossword: a w by h grid, the wheel letters wi, the bonus words hd and the answer
    /// words aw placed in the grid. lvl is set from the file order.
    /// </summary>
    [Serializable]
    public class LevelModel
    {
        public int lvl;
        public int w;
        public int h;
        public string wi;
        public string[] hd;
        public LevelWordModel[] aw;
    }

    /// <summary>
    /// Word w starts at column x, row y and runs across when hr is true, else down.
    /// </summary>
    [Serializable]
    public class LevelWordModel
    {
        public string w;
        public int x;
        public int y;
        public bool hr;
    }

    /// <summary>
    /// A word's entry in the explanation map.
    /// </summary>
    [Serializable]
    public class WordExplain
    {
    }
}
