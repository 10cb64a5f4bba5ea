/*
 * Loops a UI Image through the anime sprites at animeSP frames per unscaled second, so it keeps
 * animating while the game is paused; AnimeUpdate refreshes the frame without advancing time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnime : MonoBehaviour
{
    private float animeCnt;
    public Sprite[] anime;
    public int animeSP = 8;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // E.g. at 8 frames per second, after 1.3 s the index is (int)10.4 = 10, which wraps to 2
        // with 4 sprites.
        GetComponent<Image>().sprite = anime[(int)(animeCnt * animeSP) % anime.Length];
        animeCnt += Time.unscaledDeltaTime;
    }

    public void AnimeUpdate()
    {
        GetComponent<Image>().sprite = anime[(int)(animeCnt * animeSP) % anime.Length];
    }
}
