/*
 * Turns press and release calls for up, down, left, right and a fifth key into per-frame signals.
 * Down and Up set shared static states, and each enabled Key2 reads them in LateUpdate. It raises
 * keyOne for one frame on a press, and where repeat is allowed it raises it again every 0.15 s
 * after a 0.6 s hold. After being enabled or disabled, an instance ignores input until every key
 * is released. MoveIndex turns left and right signals into a clamped or wrapping index step.
 */
using System.Collections.Generic;
using UnityEngine;

// 上下左右ボタンの押し込みをいい感じにハンドルしてくれるクラス
public class Key2 : MonoBehaviour {
    public enum Type {
        u, d, l, r, m,
    }
    public enum KeySet { Tweet = 4 }
    // 全てのキーの入力取り駅準備に使う
    private static bool[] isKey = new bool[5];
    // 犬子されて1フレーム以内だけ取るやねんで
    public static bool[] isKeyUpMoment = new bool[5];
    /// <summary>
    /// Set by OnEnable and OnDisable; while true, LateUpdate and MoveIndex ignore input.
    /// </summary>
    private bool initFlag = false;
    // カウント一時記録用
    private float[] keyCnt = new float[5];
    /// <summary>
    /// Time since the last repeat fire; it is reset only on a fire and in OnEnable or OnDisable,
    /// not on release.
    /// </summary>
    private float[] keyCntPPP = new float[5];
    // ボタン固有
    private bool[] keyOne = new bool[5];
    private bool[] keyPush = new bool[5];
    /// <summary>
    /// Enabled instances, added in OnEnable and removed in OnDisable.
    /// </summary>
    private static List<Key2> active = new List<Key2>();
    // 連打するキーと連打しないキー
    public bool isNoPPP_U=true;
    public bool isNoPPP_D=true;
    public bool isNoPPP_L=true;
    public bool isNoPPP_R=true;
    public bool isNoPPP_M=true;

    // 0.6秒以上押し続けたら連続入力
    const float waitTime = 0.6f;

    public static void InitKey() {
        Key2.isKey = new bool[5];
        Key2.isKeyUpMoment = new bool[5];
    }

    /// <summary>
    /// Works on an array copy because setting enabled to false runs OnDisable, which removes that
    /// instance from active during the loop.
    /// </summary>
    public static void SetEnable(Key2 main, bool set)
    {
        Key2[] key2s = active.ToArray();
        for(int i = 0; i < key2s.Length; i++)
        {
            print(key2s[i].name);
            if (main == key2s[i])
                continue;
            key2s[i].enabled = set;
        }
    }

    public static List<Key2> GetEnable()
    {
        return new List<Key2>(active);
    }

    private void OnDisable()
    {
        for (int i = 0; i < 5; i++) {
            this.keyCnt[i] = 0;
            this.keyCntPPP[i] = 0;
            this.keyOne[i] = false;
            this.keyPush[i] = false;
        }
        initFlag = true;
        if (active.Contains(this))
            active.Remove(this);
    }
    private void OnEnable()
    {
        for (int i = 0; i < 5; i++)
        {
            this.keyCnt[i] = 0;
            this.keyCntPPP[i] = 0;
            this.keyOne[i] = false;
            this.keyPush[i] = false;
        }
        // Together with the cleared counters, this keeps a key still held from before enabling
        // from counting as a new press.
        initFlag = true;
        if (active.Contains(this))
            active.Remove(this);
        active.Add(this);
    }
    
    /// <summary>
    /// Ignored while Info.ctrDont is true, but Up always clears the key, so a release is never
    /// missed.
    /// </summary>
    public static void Down(Type key) {
        // どのボタンでも反応するように
        if (Info.ctrDont) {
            return;
        }
        isKey[(int)key] = true;
    }

    public static void Up(Type key) {
        // 離したら押されてない的な　isKeyが離されるとtrueになって離す瞬間だけトリガーにできるように＾＾
        if (isKey[(int)key]) {
            isKeyUpMoment[(int)key] = true;
        }
        // 離したらfalse
        isKey[(int)key] = false;
    }

    public bool GetKeyU() { return this.keyOne[0]; }
    public bool GetKeyD() { return this.keyOne[1]; }
    public bool GetKeyL() { return this.keyOne[2]; }
    public bool GetKeyR() { return this.keyOne[3]; }

    // 上下左右の押している推してないに関わらず、上下左右キーを押したらtrue
    public bool GetKeyAll() {
        return this.keyOne[0] || this.keyOne[1] || this.keyOne[2] || this.keyOne[3] || this.keyOne[4];
    }

    public void SetKeyU() {
        keyOne[0] = true;
    }
    
    /// <summary>
    /// Any active instance's LateUpdate clears isKeyUpMoment, so a release flag raised by Up lasts
    /// only until the next LateUpdate of any instance.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < 5; i++)
        {
            isKeyUpMoment[i] = false;
        }
        // キーが押されているか確認
        if (initFlag) {
            int held = 0;
            for (int i = 0; i < 5; i++) {
                if (isKey[i])
                    held++;
            }
            if (held == 0) {
                initFlag = false;
            }
            return;
        }
        // 上下左右のそれぞれをカウントして一定時間以上押してたらtrueをあげるから
        for (int i = 0; i < 5; i++)
        {
            // 押している
            if (isKey[i])
            {
                // keyCnt is 0 only on the first frame of a press, so keyOne is true for that
                // single frame.
                if (this.keyCnt[i] == 0)
                {
                    this.keyOne[i] = true;//押された瞬間だけ上がらせる
                }
                else
                {
                    keyOne[i] = false;
                }

                //カウントを進める
                this.keyCnt[i] += Time.unscaledDeltaTime;
                //押しっぱなしもあげるか
                this.keyPush[i] = true;
            }
            // 押してない キーカウントをリセット
            else
            {
                this.keyCnt[i] = 0;
                this.keyOne[i] = false;
                this.keyPush[i] = false;
            }

            // 方向絵毎に計算
            bool isNoPPP = false;
            if(i == 0)
            {
                isNoPPP = isNoPPP_U;
            }else if (i == 1)
            {
                isNoPPP = isNoPPP_D;
            }
            else if (i == 2)
            {
                isNoPPP = isNoPPP_L;
            }
            else if (i == 3)
            {
                isNoPPP = isNoPPP_R;
            }
            else if (i == 4)
            {
                isNoPPP = isNoPPP_M;
            }

            // Once a key has been held longer than 0.6 s, keyCntPPP accumulates and fires each
            // time it passes 0.15 s. From a fresh state, a continuous hold fires at about 0, 0.75,
            // 0.9 and 1.05 s, and so on.
            if (!isNoPPP) {
                // 押していて一定時間たってたらtrueあげる
                if (this.keyCnt[i] > waitTime)
                {
                    //押しっぱなしの状態で毎フレームtrueだと瞬間移動しちゃうから
                    //keyPPP（ppプッシュ「連続押し」）
                    //この中でOnがtrue上げれば　呼照してる箇所で板移動する仕組み
                    this.keyCntPPP[i] += Time.unscaledDeltaTime;
                    if (this.keyCntPPP[i] > 0.15f)
                    {
                        this.keyCntPPP[i] = 0f;
                        if (isKey[i])
                            keyOne[i] = true;
                    }
                }
            }
        }
    }

    // 上下左右の斜め移動を無効化しつつ、Index方式で移動の成功変化を検知する感じの
    public bool MoveIndex(ref int index, int max,bool loop = false) {

        // Returns false while initFlag is set; left and right in the same frame cancel out but
        // still return true.
        if (this.initFlag)
            return false;
        
        bool move = false;
        if (this.keyOne[(int)Type.l]) {
            index = index - 1;
            move = true;
        }
        if (this.keyOne[(int)Type.r]) {
            index = index + 1;
            move = true;
        }
        IndexMinMax(ref index, max, loop);

        return move;
    }

    /// <summary>
    /// Without loop, clamps the index to 0 through max - 1, and with max 0 it ends at -1. With
    /// loop, any value at or below -1 becomes max - 1 and any value at or above max becomes 0; for
    /// max 5, -1 gives 4 and 5 gives 0.
    /// </summary>
    public void IndexMinMax(ref int index, int max,bool loop = false) {
        if (!loop)
        {
            if (index <= 0)
            {
                index = 0;
            }
            if (index >= max)
            {
                index = max - 1;
            }
        }
        else
        {
            if (index <= -1)
            {
                index = max - 1;
            }
            if (index >= max)
            {
                index = 0;
            }
        }
    }

}
