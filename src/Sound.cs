/*
 * Central audio player kept across scenes. Awake publishes the clip list and the object's
 * AudioSource components as statics, so any code can call Play, Stop or Pause on a slot index.
 * Slots 0 and 1 are music and the rest are effects; their volumes come from musicVol and soundVol,
 * loaded from PlayerPrefs. Update resumes slots paused by PauseMoment and resets the pickup pitch
 * climb.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    public enum ID { bun = 1, Recovery = 2, on = 3 }
    public static class Bgs { public const int Backfill = 34; }
    public float volume = 1;
    public AudioClip[] audioClip;
    public static AudioClip[] audioClip2;
    private static int[] lastSoundID;
    private static bool[] moment;
    private static int[] momentWaitSlot;
    public static AudioSource[] audioSource;

    /// <summary>
    /// These are volume levels from 0 to 4; SetVolume and AutoVolume divide them by 4.
    /// </summary>
    public static int musicVol = 2;
    public static int soundVol = 2;

    public static float pitchCnt;
    public static int pitchAdd = 0;
    private static float volInit;
    public static void PitchUp(int slot)
    {
        // The clamp before use caps the pitch at 1 + 0.15 * 7 = 2.05; successive calls give 1.0,
        // 1.15, 1.3 and so on.
        if (pitchAdd > 7)
        {
            pitchAdd = 7;
        }
        audioSource[slot].pitch = 1f + (0.15f * pitchAdd);
        pitchAdd++;
        // Three seconds without another call lets Update reset the climb.
        pitchCnt = 3;
    }
    public static void Play(int soundID, int slot, bool soon = false)
    {
        if (audioClip2 == null)
        {
            return;
        }
        if (soundID >= audioClip2.Length)
        {
            return;
        }
        if (!soon)
        {
            // Unless soon is set, asking for the clip already playing on that slot does nothing
            // rather than restarting it.
            if (audioSource[slot].isPlaying && (lastSoundID[slot] == soundID))
            {
                return;
            }
        }
        audioSource[slot].clip = audioClip2[soundID];
        audioSource[slot].Play();
        lastSoundID[slot] = soundID;
    }
    public static void Pitch(int soundID, int slot, float pitch)
    {
        audioSource[slot].pitch = pitch;
    }
    public static void Stop(int slot)
    {
        if (audioSource == null)
        {
            return;
        }
        Debug.LogWarning("Stop Sound");
        audioSource[slot].Stop();
    }
    public static void PauseMoment(int waitSlot, int pauseSlot)
    {
        Debug.LogWarning("PauseMoment");
        // Remembers which slot to wait for; Update unpauses pauseSlot once waitSlot has stopped
        // playing.
        momentWaitSlot[pauseSlot] = waitSlot;
        audioSource[pauseSlot].Pause();
        moment[pauseSlot] = true;
    }
    public static void SetVolume()
    {
        if (audioSource == null)
        {
            return;
        }
        for (int i = 0; i < audioSource.Length; i++)
        {
            // Slots 0 and 1 use the music level; e.g. musicVol 2 gives 2/4, 0.5.
            if (i <= 1)
            {
                audioSource[i].volume = musicVol / 4f;
            }
            else
            {
                audioSource[i].volume = soundVol / 4f;
            }
        }
        print("SetVolume　" + musicVol + " : " + soundVol + " " + audioSource.Length);
    }
    void Awake()
    {

        print("Sound Awake");
        DontDestroyOnLoad(this);
        moment = new bool[audioClip.Length];
        lastSoundID = new int[audioClip.Length];
        momentWaitSlot = new int[audioClip.Length];
        for (int i = 0; i < audioClip.Length; i++)
        {
            // -1 matches no clip ID, so the first Play on a slot always starts.
            lastSoundID[i] = -1;
        }
        // Slot numbers follow the order of the AudioSource components on this object.
        audioSource = this.GetComponents<AudioSource>();
        audioClip2 = audioClip;
        for (int i = 0; i < audioSource.Length; i++)
        {
            audioSource[i].volume = volume;
        }
        volInit = volume;

        musicVol = PlayerPrefs.GetInt("musicVol", 2);
        soundVol = PlayerPrefs.GetInt("soundVol", 2);
        print("音量読込　" + musicVol + " : " + soundVol);
        SetVolume();
    }

    static bool wasCool;
    private static float coolVolumeRate = 0.8f;
    private static float coolPitchRate = 0.5f;
    public static void AutoVolume(bool cool, bool init = false)
    {
        // Acts only when cool changes or init is set, so calling it every frame does no extra
        // work.
        if ((wasCool != cool) || init)
        {
            for (int i = 0; i < audioSource.Length; i++)
            {
                if (!cool)
                {
                    if (i > 1)
                    {
                        audioSource[i].pitch = 1f;
                        audioSource[i].volume = soundVol / 4f;
                    }
                    else
                    {
                        audioSource[i].volume = musicVol / 4f;
                    }
                }
                else
                {
                    // When cool is true, all volumes drop to 80% and effect pitch halves, except
                    // on slots 5 and 6; e.g. soundVol 2 gives 0.5 normally and 0.4 here.
                    if (i > 1)
                    {
                        if (i == 6 || i == 5)
                        {
                            audioSource[i].pitch = 1f;
                        }
                        else
                        {
                            audioSource[i].pitch = coolPitchRate;
                        }
                        audioSource[i].volume = (soundVol / 4f) * coolVolumeRate;
                    }
                    else
                    {
                        audioSource[i].volume = (musicVol / 4f) * coolVolumeRate;
                    }
                }
            }
        }
        wasCool = cool;
    }

    public static void SetPause(int slot, bool pause)
    {
        if (pause)
        {
            Debug.LogWarning("SetPause");
            audioSource[slot].Pause();
        }
        else
        {
            audioSource[slot].UnPause();
        }
    }
    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < audioSource.Length; i++)
        {
            // Resumes a slot once the slot it was waiting on has finished.
            if (moment[i] == true && audioSource[momentWaitSlot[i]].isPlaying == false)
            {
                moment[i] = false;
                audioSource[i].UnPause();
            }
        }
        if (pitchCnt > 0)
        {
            pitchCnt -= Time.deltaTime;
            if (pitchCnt <= 0)
            {
                pitchAdd = 0;
            }
        }
    }
}
