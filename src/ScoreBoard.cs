/*
 * Lazily created, single shared ScoreBoard that holds a set of flag strings; it is built on the
 * first read of Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreBoard 
{
    protected static ScoreBoard _instance;
    public HashSet<string> flags;
    public static ScoreBoard Instance
    {
        get
        {
            if (_instance == null) {
                _instance = new ScoreBoard();
            }

            return _instance;
        }
    }
}
