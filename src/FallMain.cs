/*
 * Runs the falling ending. Start fills the staff-roll container with one text per staff entry plus
 * an end marker. It also places a finish object, which Update raises toward the player over 20
 * seconds while pieces spawn below at a fixed interval. At 22.5 seconds Update starts WhiteFade,
 * which relies on endMarker from Start. The background shakes every few seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[DefaultExecutionOrder(300)]
public partial class FallMain : MonoBehaviour
{
    public bool movieTest;
    public BackButtonChange change;
    public GameObject block;
    public GameObject chest;
    public GameObject toge;
    public GameObject backObj;
    public ParticleSystem dustParticle;
    public ParticleSystem dustParticle2;   // ビネットなしエフェクト
    public GameObject finishObj;
    public Transform createPos;
    public Image fadeImage;
    public Transform endroll;
    public Key2 key;

    public GameObject parent;
    public GameObject bText;
    public GameObject sText;

    public GameObject end;
    public RectTransform endrollCanvas;

    private float time;
    private float time2;
    private float limittime = 10f;

    public static bool fin;         //moveのenemyDrop/Hikariを無効にする
    public static bool white;       //WhiteFade

    private float yureCnt = 1f;

    private GameObject lastObj;

    void Start()
    {
        backObj.GetComponent<ShakeCamera>().SetData(2f, new Vector3(2f, 1f, 0f));

        if (!movieTest)
        {
            InstantiateFinishObj();
        }
        
        foreach(var staff in DataBase.dataStaff)
        {
            // Entries of type 0 clone the bText template and all other types clone sText. Each
            // clone is then activated.
            if (staff.type == 0)
            {
                var entry = Instantiate(bText, parent.transform);
                entry.GetComponentInChildren<Text>().text = staff.text.GetText();
                entry.SetActive(true);
            }
            else
            {
                var entry = Instantiate(sText, parent.transform);
                entry.GetComponentInChildren<Text>().text = staff.text.GetText();
                entry.SetActive(true);
            }
        }

        // The end marker is added after all staff entries. EndRoll watches it to know when to stop
        // scrolling.
        endMarker = Instantiate(end, parent.transform);
        endMarker.SetActive(true);
    }

    void InstantiateFinishObj()
    {
        GameObject obj = Instantiate(finishObj);

        Vector3 p = createPos.position;
        // Vector3.down * -8 points up, so the object starts 8 above and 112 right (4*32 - 16) of
        // createPos.
        obj.transform.localPosition = p + Vector3.down * -8f + Vector3.right * 4 * 32 - Vector3.right * 16f;

        lastObj = obj;

        goalPos = Info.main.pc.transform.localPosition;
        startPos = obj.transform.localPosition;
    }

    float moveCnt;
    Vector2 startPos;
    Vector2 goalPos;

    GameObject endMarker;
    bool isFinish;



    bool one;



    void Update()
    {
        if (!isFinish)
        {
            moveCnt += Time.deltaTime;

            if(lastObj!=null)
            {
                // Vector3.Lerp clamps t, so the object reaches 40 below the player at moveCnt 20
                // and stays there. Spawning has already stopped at 16, and the fade starts at
                // 22.5.
                lastObj.transform.localPosition = Vector3.Lerp(
                    startPos,
                    goalPos + Vector2.down * 40f,
                    moveCnt / 20f);         ///////////上がってくる速さ
            }

            time += Time.deltaTime;

            if(time >= DataBase.baseFallPointInterval && moveCnt<16f && !movieTest)
            {
                Vector3 spawnPos = createPos.position;

                GameObject obj = null;

                int piece = Choice.GetChoice(new float[] { 0 , 1 , 0 });
                if (piece == 0) obj = Instantiate(block);
                if (piece == 1) obj = Instantiate(chest);
                if (piece == 2) obj = Instantiate(toge);

                // Pieces spawn 32 below createPos in one of eight 32-wide columns, because
                // Random.Range(0, 8) gives 0 to 7.
                obj.transform.localPosition =
                    spawnPos + Vector3.down * 32 + Vector3.right * Random.Range(0, 8) * 32 + Vector3.right * 0f;

                Destroy(obj, 10f);

                time = 0f;
            }






            if (moveCnt > 22.5f && !movieTest)
            {
                // Setting isFinish makes this block run only once, so WhiteFade starts a single
                // time.
                isFinish = true;
                StartCoroutine(WhiteFade());
            }
        }

        // ビネットなしエフェクト
        if (yureCnt > 0f)
        {
            yureCnt -= Time.deltaTime;

            if (yureCnt <= 0f)
            {
                // The first shake comes after 1 second and then every 3 seconds. Each shake plays
                // a dust burst at y -126 in a random column.
                yureCnt = 3f;

                backObj.GetComponent<ShakeCamera>().Shake();

                Vector3 dustPos = new Vector3(createPos.position.x, -126);

                dustParticle2.transform.localPosition =
                    dustPos + Vector3.down * 32 + Vector3.right * Random.Range(0, 8) * 32;

                dustParticle2.Play();
            }
        }
    }


}
