/*
 * Declares the bit-flag enums and the static speed state that SetFrameState and SetWaitState
 * combine.
 */
using UnityEngine;

public partial class Frame : MonoBehaviour
{
    /// <summary>
    /// The values are powers of two, so several states can be set at once as separate bits.
    /// </summary>
    public enum FrameState
    {
        normal = 0,
        stop = 1,
        cool = 2,
        gameover = 4,
        fade = 8,

        stopSub = 16,
    }

    public enum WaitState
    {
        normal = 0,
        actPlayer = 1,
        actEnemy = 2,
        fade = 4,
        wait = 8,
        movie = 16,
        tutorial = 32,

        stop = 64,
        stopSub = 128,
        result = 256,
        menu = 512,
        equipRack = 1024,
        status = 2048,
    }

    public static float frameRate = 1f;
    public static FrameState frameState;
    public static WaitState waitState;

    void Start()
    {
    }

    void Update()
    {
    }
}
