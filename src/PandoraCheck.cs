/*
 * Tracks expanding circles started by Open at given points; GetDis reports when a circle's edge
 * has just swept past a position this frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PandoraCheck : MonoBehaviour
{
    public bool flag;
    public bool flagInit;
    public LayerMask mask;

    /// <summary>
    /// pp, dis and disOld are parallel lists with one entry per circle and must stay the same
    /// length.
    /// </summary>
    List<Vector3> pp = new List<Vector3>();
    List<float> dis = new List<float>();
    List<float> disOld = new List<float>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = dis.Count - 1; i >= 0; i--)
        {
            disOld[i] = dis[i];
            // The radius grows 160 units per second; the old radius is kept so GetDis can test the
            // band crossed this frame.
            dis[i] += Time.deltaTime * 160;
        }
        for (int i = dis.Count - 1; i >= 0; i--)
        {


            // At 600 units, about 3.75 s after Open, the circle is dropped.
            if (dis[i] > 600)
            {
                print("パンドラ変化終わり");
                dis.Remove(dis[i]);
                disOld.Remove(disOld[i]);
                pp.Remove(pp[i]);
            }
        }
    }
    //半径の距離に入りました
    public bool GetDis(Vector3 p)
    {
        bool t = false;
        for (int i = 0; i < dis.Count; i++)
        {
            float actualdistance = Vector3.Distance(p, pp[i]);
            // True only on the frame the edge passes the point; e.g. a point 100 away is hit when
            // the radius goes from 96 to 101.3.
            if (dis[i] > actualdistance && disOld[i] <= actualdistance)
            {
                print(string.Empty + disOld[i] + " " + dis[i] + " " + actualdistance);
                t = true;
                break;
            }
        }
        return t;
    }
    //パンドラ開け始めた
    public void Open(Vector3 p)
    {
        pp.Add(p);
        print("パンドラ変化追加");
        dis.Add(0);
        disOld.Add(0);
    }
}
