/*
 * Transforms a block into another prefab after a delay once Change is called. Change records the
 * target, ID, type and log and starts the change. Update then either waits one second or, for
 * enemy-type targets on objects without Chest, plays the OneAnime break animation. When that
 * finishes, it destroys this object, spawns the target, passes the data to Block.SetTempID and
 * hands over the changedBy list. _isRendered, set while rendering, decides whether the break sound
 * plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PandoraOption : MonoBehaviour
{
    GameObject pandora;
    public GameObject changeEffect;
    public int tempID = 0;
    float changeCnt = 0f;
    float changeCntMax = 1f;
    bool changeFlag = false;

    public string log = string.Empty;
    GameObject changeTo;
    public Block.Type type = Block.Type.empty;
    bool breakChip = false;
    bool _isRendered = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (changeFlag == true)
        {
            changeCnt += Time.deltaTime;
            // Only non-break changes take this timed path; break changes wait for the animation
            // below instead.
            if (changeCnt > changeCntMax && !breakChip)
            {
                Destroy(this.gameObject);
                if (changeTo == null)
                {
                    Debug.LogError("Error " + changeTo);
                    Debug.LogError("Error " + this.gameObject.name);
                    Debug.LogError("Error " + type);
                    return;
                }
                if (this.gameObject == null)
                {
                    Debug.LogError("Error " + changeTo);
                    Debug.LogError("Error " + this.gameObject);
                    Debug.LogError("Error " + type);
                    return;
                }
                GameObject spawned = Instantiate(changeTo, this.gameObject.transform.position, Quaternion.identity);
                Block.SetTempID(tempID, type, spawned, log);
                // The spawned object receives this same list object, not a copy, so objects
                // recorded by Add stay recorded across successive changes.
                if(spawned.GetComponent<PandoraOption>())spawned.GetComponent<PandoraOption>().changedBy = changedBy;
                
                if (breakChip)
                {
                    GameObject effect = Instantiate(CharAttach.main.blockBreakEffect, this.transform, false);
                    Destroy(effect, effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
                    effect.transform.SetParent(null, true);
                    if (_isRendered) Sound.Play(33, 4, true);
                }
                changeFlag = false;
            }
        }
        // Sets play on every frame until OneAnime reports finish; only then is the target spawned
        // with the break effect.
        if (breakChip && GetComponent<OneAnime>())
        {
            GetComponent<OneAnime>().play = true;

            if (GetComponent<OneAnime>().finish)
            {
                Destroy(this.gameObject);
                if (changeTo == null)
                {
                    Debug.LogError("Error " + changeTo);
                    Debug.LogError("Error " + this.gameObject.name);
                    Debug.LogError("Error " + type);
                    return;
                }
                if (this.gameObject == null)
                {
                    Debug.LogError("Error " + changeTo);
                    Debug.LogError("Error " + this.gameObject);
                    Debug.LogError("Error " + type);
                    return;
                }
                GameObject spawned = Instantiate(changeTo, this.gameObject.transform.position, Quaternion.identity);
                Block.SetTempID(tempID, type, spawned, log);
                if (spawned.GetComponent<PandoraOption>()) spawned.GetComponent<PandoraOption>().changedBy = changedBy;

                GameObject effect = Instantiate(CharAttach.main.blockBreakEffect, this.transform, false);
                Destroy(effect, effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
                effect.transform.SetParent(null, true);
                if (_isRendered) Sound.Play(33, 4, true);
                changeFlag = false;
            }
        }
        // Cleared after each Update, so the flag only reflects rendering since the previous
        // Update. The sound therefore plays only when a camera with the main camera's tag drew the
        // block in the last frame.
        _isRendered = false;
    }


    List<GameObject> changedBy = new List<GameObject>();

    public void Add(GameObject pan)
    {
        changedBy.Add(pan);
    }

    /// <summary>
    /// Returns true when pan was recorded by Add; Find returns null when nothing matches, so a null
    /// pan also yields true.
    /// </summary>
    public bool CheckPandora(GameObject pan)
    {
        GameObject found = changedBy.Find(c => c == pan);
        return found == pan;
    } 

    /// <summary>
    /// A call made while a change is pending is ignored, so the first caller's target wins.
    /// Enemy-type targets switch to the animated break path unless this object has a Chest, and
    /// only non-break changes play the change effect and sound right away.
    /// </summary>
    public void Change(GameObject template,int tempID,Block.Type type,string log)
    {
        if (changeFlag)
        {
            return;
        }
        this.log = log;
        if (template == null)
        {
            Debug.LogError("Error " + type);
        }
        changeTo = template;
        this.tempID = tempID;
        this.type = type;
        changeFlag = true;
        if (type == Block.Type.enemy)
        {
            breakChip = true;
            if (GetComponent<Chest>()) breakChip = false;
        }
        if(changeEffect&&!breakChip){
            GameObject effect = Instantiate(changeEffect, this.transform, false);
            effect.transform.SetParent(null, true);
            Destroy(effect,3f);
            Sound.Play(33,4,true);
        }
    }
    private void OnWillRenderObject()
    {
        if (Camera.current.tag == Camera.main.tag)
        {
            _isRendered = true;
        }
    }
}
