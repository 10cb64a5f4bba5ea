/*
 * Turns a block into another object once the player touches it. The first Player trigger contact
 * starts a one-second flicker between the block's own sprite and the target's sprite. After that
 * the block is destroyed and the target is spawned at its position.
 */
using UnityEngine;
using Random = System.Random;
using System;

public class ChangeObj : MonoBehaviour
{
    public bool mimicFlag = false;
    public GameObject change;
    float flashingCnt = 0f;
    float flashingCntMax = 1f;
    Sprite[] flashingSprite = new Sprite[2];
    public GameObject changeEffect;
    bool changeFlag = false;

    // Start is called before the first frame update
    void Start()
    {
        // When the target carries RandomSelect, the real target is chosen once here; if that
        // yields nothing, the block removes itself.
        if (change.GetComponent<RandomSelect>() != null) {
            change = change.GetComponent<RandomSelect>().GetGameObject();
            if(!change)
            {
                print("Block チェンジ不能 ブロック破棄します");
                Destroy(this.gameObject);
                return;
            }
        }
        flashingSprite[0] = GetComponent<SpriteRenderer>().sprite;
        flashingSprite[1] = change.GetComponent<SpriteRenderer>().sprite;
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (changeFlag) return;
        if (other.tag == "Player")
        {
            changeFlag = true;
            if (mimicFlag) { 
                Sound.PauseMoment(1, 0); 
                Sound.Play(15, 1);
                Info.main.SetMessageSel(Message.MessageType.Mimic, false);
            }
            if (changeEffect)
            {
                GameObject effect = Instantiate(changeEffect, this.transform, false);
                effect.transform.SetParent(null, true);
                Destroy(effect, 3f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (changeFlag){
            flashingCnt += Time.deltaTime;

            // The index is (int)(time*9 % 2), so the sprite swaps every 1/9 second, e.g. 0.1 s
            // gives 0 and 0.15 s gives 1.
            GetComponent<SpriteRenderer>().sprite = flashingSprite[(int)(flashingCnt*9f % 2)];

            if(flashingCnt> flashingCntMax)
            {
                // Destroy only takes effect after the current frame, so the position that
                // Instantiate reads below is still valid.
                Destroy(this.gameObject);
                Instantiate(change, this.gameObject.transform.position, Quaternion.identity);
            }
        }
    }

}
