/*
 * Holds a list of levels together with done and locked flags, and is serializable so it can be
 * saved inside packs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class World
{
    public bool done, locked;
    public List<Level> levels = new List<Level>();

    public World(List<Level> _levels, bool _done, bool _locked)
    {
        levels = _levels;
        done = _done;
        locked = _locked;
    }
}
