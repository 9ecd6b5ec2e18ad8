using System.Collections.Generic;

/// <summary>
/// Phonetic-symbol mode for level 5 with a gold medal.
/// </summary>
public class Mode5Symbol : Mode0Symbol
{
    /// <summary>
    /// 4xx is symbol, level 5.
    /// </summary>
    public override int modeIndex { get { return 405; } }
    public override string medalType { get { return "Gold"; } }

    public override List<string[]> words
    {
        get
        {
            return base.words;
        }
    }

    public override List<string> wordNames
    {
        get
        {
            return base.wordNames;
        }
    }

    public override Dictionary<string, string> dictSymbols
    {
        get
        {
            return base.dictSymbols;
        }
    }

    public override void InitWordContainers()
    {
        base.InitWordContainers();
    }
}
