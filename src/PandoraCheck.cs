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
    /// centers, radii and oldRadii are parallel lists with one entry per circle and must stay the
    /// same length.
    /// </summary>
    List<Vector3> centers = new List<Vector3>();
    List<float> radii = new List<float>();
    List<float> oldRadii = new List<float>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = radii.Count - 1; i >= 0; i--)
        {
            oldRadii[i] = radii[i];
            // The radius grows 160 units per second; the old radius is kept so GetDis can test the
            // band crossed this frame.
            radii[i] += Time.deltaTime * 160;
        }
        for (int i = radii.Count - 1; i >= 0; i--)
        {


            // At 600 units, about 3.75 s after Open, the circle is dropped.
            if (radii[i] > 600)
            {
                print("パンドラ変化終わり");
                radii.Remove(radii[i]);
                oldRadii.Remove(oldRadii[i]);
                centers.Remove(centers[i]);
            }
        }
    }
    //半径の距離に入りました
    public bool GetDis(Vector3 p)
    {
        bool crossed = false;
        for (int i = 0; i < radii.Count; i++)
        {
            float actualdistance = Vector3.Distance(p, centers[i]);
            // True only on the frame the edge passes the point; e.g. a point 100 away is hit when
            // the radius goes from 96 to 101.3.
            if (radii[i] > actualdistance && oldRadii[i] <= actualdistance)
            {
                print(string.Empty + oldRadii[i] + " " + radii[i] + " " + actualdistance);
                crossed = true;
                break;
            }
        }
        return crossed;
    }
    //パンドラ開け始めた
    public void Open(Vector3 p)
    {
        centers.Add(p);
        print("パンドラ変化追加");
        radii.Add(0);
        oldRadii.Add(0);
    }
}
