/*
 * TTT.AA logs pp, and TTT2 overrides pp so that it reads and writes its field G.
 */
using UnityEngine;

public class TTT
{
    public virtual int pp { get; set; }

    public void AA()
    {
        Debug.Log(pp);
    }
}

public class TTT2 : TTT
{
    public int G;

    public override int pp
    {
        get { return G; }
        set { G = value; }
    }
}
