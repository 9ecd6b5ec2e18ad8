/*
 * Specialises Mode0Symbol with mode index 404 and a "Gold" medal type; its word lists, symbol
 * dictionary and InitWordContainers only forward to the base members, so all behaviour is the
 * parent's.
 */
using System.Collections.Generic;

public class Mode4Symbol : Mode0Symbol
{
    public override int modeIndex { get { return 404; } }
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
