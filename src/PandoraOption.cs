using System.Collections.Generic;
using UnityEngine;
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
    GameObject m;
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
            if (changeCnt > changeCntMax && !breakChip)
            {
                Destroy(this.gameObject);
                if (m == null)
                {
                    Debug.LogError("Error " + m);
                    Debug.LogError("Error " + this.gameObject.name);
                    Debug.LogError("Error " + type);
                    return;
                }
                if (this.gameObject == null)
                {
                    Debug.LogError("Error " + m);
                    Debug.LogError("Error " + this.gameObject);
                    Debug.LogError("Error " + type);
                    return;
                }
                GameObject c = Instantiate(m, this.gameObject.transform.position, Quaternion.identity);
                Block.SetTempID(tempID, type, c, log);
                if(c.GetComponent<PandoraOption>())c.GetComponent<PandoraOption>().flag = flag;
                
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
        if (breakChip && GetComponent<OneAnime>())
        {
            GetComponent<OneAnime>().play = true;

            if (GetComponent<OneAnime>().finish)
            {
                Destroy(this.gameObject);
                if (m == null)
                {
                    Debug.LogError("Error " + m);
                    Debug.LogError("Error " + this.gameObject.name);
                    Debug.LogError("Error " + type);
                    return;
                }
                if (this.gameObject == null)
                {
                    Debug.LogError("Error " + m);
                    Debug.LogError("Error " + this.gameObject);
                    Debug.LogError("Error " + type);
                    return;
                }
                GameObject c = Instantiate(m, this.gameObject.transform.position, Quaternion.identity);
                Block.SetTempID(tempID, type, c, log);
                if (c.GetComponent<PandoraOption>()) c.GetComponent<PandoraOption>().flag = flag;

                GameObject effect = Instantiate(CharAttach.main.blockBreakEffect, this.transform, false);
                Destroy(effect, effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
                effect.transform.SetParent(null, true);
                if (_isRendered) Sound.Play(33, 4, true);
                changeFlag = false;
            }
        }
        _isRendered = false;
    }


    List<GameObject> flag = new List<GameObject>();

    public void Add(GameObject pan)
    {
        flag.Add(pan);
    }

    public bool CheckPandora(GameObject pan)
    {
        GameObject temp = flag.Find(c => c == pan);
        return temp == pan;
    } 

    public void Change(GameObject pan,int tempID,Block.Type type,string log)
    {
        if (changeFlag)
        {
            return;
        }
        this.log = log;
        if (pan == null)
        {
            Debug.LogError("Error " + type);
        }
        m = pan;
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
