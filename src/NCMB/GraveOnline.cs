/*
 * Keeps the graves of each dungeon floor on the NCMB backend. Load fetches every grave record with
 * a Floor of 0 or more into the shared static graveList. When that query returns nothing, Load
 * creates 90 empty records, three for each of floors 0 to 29. SetGrave2 picks one of the three
 * slots for a floor from graveList, overwrites that record's floor, name and death cause, and
 * clears oneLoad so the next Load fetches again. HighScore wraps the NCMB calls, turning callbacks
 * into CustomYieldInstruction waits for coroutines, and it also reads or registers this player's
 * high score, rank and the top five.
 */
using NCMB;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using static DataBase;
using static Message;

public class GraveOnline : MonoBehaviour
{
    /// <summary>
    /// Set once Load finishes; while it is true, Load returns at once and graveList is reused as it
    /// is.
    /// </summary>
    public static bool oneLoad = false;
    /// <summary>
    /// Null until the first Load runs; SetGrave2 reads it as three consecutive entries per floor,
    /// in list order.
    /// </summary>
    public static List<GraveData> graveList = null;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Starts the HighScore.SaveInit chain at index 0, which creates 297 empty grave records one
    /// after another and then writes their ids to CSV files; the list is filled from callbacks, so
    /// it is complete only after the last save returns.
    /// </summary>
    public void Save()
    {
        HighScore h = new HighScore();
        List<string> ids = new List<string>();
        h.SaveInit(0, ids);

    }
    public void GetTest()
    {
        HighScore h = new HighScore();
        h.GetTest();
    }

    /// <summary>
    /// Picks the record for the floor: the given slot (0 to 2), otherwise a random slot, since
    /// the int Range(0, 3) returns 0, 1 or 2; for example floor = 4 and slot = 1 give index 13. Returns
    /// a wait that lasts until the save callback runs, and that callback always passes false.
    /// graveList must already be filled by Load.
    /// </summary>
    public static CustomYieldInstruction SetGrave2(int floor, string name, MessageType saveDeathType, int slot)
    {
        bool waiting = true;
        HighScore h = new HighScore();
        string objid = string.Empty;
        int index = 0;
        if (slot != -1) {
            index = floor * 3 + slot;
        }
        else {
            index = floor * 3 + UnityEngine.Random.Range(0, 3);
        }

        // An out-of-range index leaves objid empty, which makes HighScore.SetGrave2 skip the save
        // and call back at once.
        if (index < graveList.Count) {
            objid = graveList[index].id;
            Debug.LogWarning("myid=" + slot + " tempID=" + index + " objID=" + objid);
        }
        else {
            Debug.Log("配列エラー " + index);
        }
        h.SetGrave2(objid, floor, name, saveDeathType, (bool error) =>
        {
            waiting = error;
            Debug.Log("a = error" + error);
        });
        // Cleared at once, before the save completes, so the next Load reads the graves from the
        // server again.
        oneLoad = false;
        return new WaitWhile(() => waiting);
    }

    /// <summary>
    /// Runs as a coroutine: replaces graveList with a new list, waits for the query, then seeds
    /// empty records only when the query added none.
    /// </summary>
    public static IEnumerator Load(int floor)
    {
        if (oneLoad)
        {
            yield break;
        }
        MonoBehaviour.print("サーバーから墓情報読み込み開始");
        HighScore h = new HighScore();
        graveList = new List<GraveData>();
        // SaveObjects does nothing unless the list is still empty, so seeding happens only on an
        // empty store.
        yield return h.FindAsync(graveList);
        yield return h.SaveObjects(graveList);
        MonoBehaviour.print("サーバーから墓情報読み込み完了");
        oneLoad = true;
    }
}
public class GraveData
{
    public string name;
    public int cause;
    public int floor;
    public string id;

}
namespace NCMB
{
    public class HighScore
    {

        /// <summary>
        /// Used both as the PlayerPrefs key for this player's high-score record id and as the field
        /// name in queries.
        /// </summary>
        private const string OBJECT_ID = "objectId";

        public HighScore(int _score, string _name)
        {
            score = _score;
            this.name = _name;
        }
        public HighScore()
        {
        }

        private string _objectid;
        /// <summary>
        /// Reads PlayerPrefs once and caches the result; the setter writes PlayerPrefs only when
        /// the value changes. It stays null until fetch has registered a record.
        /// </summary>
        private string ObjectID
        {
            get
            {
                return _objectid ?? (_objectid = PlayerPrefs.GetString(OBJECT_ID, null));
            }
            set
            {
                if (_objectid == value)
                    return;
                PlayerPrefs.SetString(OBJECT_ID, _objectid = value);
            }
        }

        public int score { get; set; }
        public string name { get; private set; }
        int death;
        /// <summary>
        /// Looks up this player's HighScore record by the stored id and overwrites Score and Death
        /// on the first match; when nothing matches or the query fails, nothing is saved and no
        /// error is reported.
        /// </summary>
        public void save()
        {
            // ハイスコアクラスの問い合わせ
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("HighScore");
            // 条件式：「ObjectIdが保存していたObject Idに等しい」
            query.WhereEqualTo(OBJECT_ID, ObjectID);
            query.FindAsync((List<NCMBObject> objList, NCMBException error) =>
            {
                if (error == null && objList.Count > 0)
                {
                    Debug.Log("成功 " + objList.Count);
                    objList[0]["Score"] = score;  // この箇所を更新
                    objList[0]["Death"] = death;  // この箇所を更新
                    objList[0].SaveAsync();                 // 上書き
                    
                }
                else
                {
                    // エラーが無い：検索にヒットしなかった場合 = 上記登録がされなかった
                    // エラーがある：何らかの通信エラーなどが発生したら失敗
                }
            }
            );

        }

        public void GetTest()
        {
            NCMBObject grave = new NCMBObject("Grave");

            grave.ObjectId = "o4xUULhpOdXwVt6J";

            grave["Name"] = "TestMan2";

            grave.SaveAsync();
        }
        /// <summary>
        /// Returns a wait that lasts until the save callback reports no error.
        /// </summary>
        public CustomYieldInstruction SetGrave(string objID, string name, MessageType saveDeathType)
        {
            bool waiting = true;
            NCMBObject grave = new NCMBObject("Grave");

            grave.ObjectId = objID;

            grave["Name"] = name;

            grave["Cause"] = (int)saveDeathType;
            grave.SaveAsync((NCMBException error) => {
                if (error == null)
                {
                    waiting = false;
                }
            });
            return new WaitWhile(() => waiting);
        }
        /// <summary>
        /// Overwrites an existing record because ObjectId is set before SaveAsync. call(false) runs
        /// in every outcome, including an empty id where nothing is sent, so a caller waiting on it
        /// always resumes.
        /// </summary>
        public void SetGrave2(string objID, int floor,  string name, MessageType saveDeathType, System.Action<bool> call)
        {
            NCMBObject grave = new NCMBObject(baseNCMBClassName);
            if (objID == string.Empty)
            {
                call(false);
                Debug.LogWarning("サーバーエラー");
                return;
            }
            grave.ObjectId = objID;
            grave["Floor"] = floor;
            grave["Name"] = name;

            grave["Cause"] = (int)saveDeathType;
            grave.SaveAsync((NCMBException error) => {
                call(false);
                if (error == null)
                {
                    Debug.Log("成功");
                }
                else
                {
                    Debug.Log("サーバーエラー");
                }
            });
        }


        /// <summary>
        /// Adds to the given list up to 297 graves whose Floor is 0 or more, copying floor, name,
        /// cause and the record id that SetGrave2 later overwrites.
        /// </summary>
        public CustomYieldInstruction FindAsync(List<GraveData> grave)
        {
            List<NCMBObject> Result = null;
            NCMBException Error = null;
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(baseNCMBClassName);

            // Matches the 297 records that SaveInit creates.
            query.Limit = 297;

            query.WhereGreaterThanOrEqualTo("Floor", 0);

            query.FindAsync((List<NCMBObject> objList, NCMBException error) =>
            {
                // 検索成功時の処理
                // 取得したオブジェクトを一つずつデバッグログに表示
                if (error == null)
                {
                    Debug.Log("取得 " + objList.Count);
                    foreach (NCMBObject obj in objList)
                    {
                        int floor = System.Convert.ToInt32(obj["Floor"]);

                        string name = System.Convert.ToString(obj["Name"]);

                        int cause = System.Convert.ToInt32(obj["Cause"]);
                        grave.Add(new GraveData { name = name, cause = cause, floor = floor, id = obj.ObjectId });
                        Debug.Log("GET DATA floor=" + floor+ " name=" + name + " cause=" + cause + " id=" + obj.ObjectId);
                    }
                }
                // The returned wait ends once either is non-null.
                Result = objList;
                Error = error;
            });
            return new WaitWhile(() => (Result == null && Error == null));
        }

        /// <summary>
        /// Seeds floors 0 to 29 with three empty records each, since i / 3 runs 0, 0, 0, 1, 1, 1
        /// and so on. The saves run one at a time because each yield waits for the previous
        /// callback.
        /// </summary>
        public IEnumerator SaveObjects(List<GraveData> grave)
        {
            if (grave.Count == 0)
            {
                float floorMax = 30f;

                for (int i = 0; i < floorMax * 3; i++)
                {
                    yield return SaveObjectsUnit(i / 3, grave);
                }
            }
        }
        /// <summary>
        /// On success, adds the new record's server-assigned id to the list so SetGrave2 can
        /// overwrite it later; the wait ends after the callback in both outcomes.
        /// </summary>
        public CustomYieldInstruction SaveObjectsUnit(int floor, List<GraveData> grave)
        {
            bool waiting = true;
            NCMBObject obj = new NCMBObject(baseNCMBClassName);
            obj["Floor"] = floor;
            obj["Name"] = string.Empty;
            obj["Cause"] = 0;
            obj.SaveAsync((NCMBException error) =>
            {
                if (error == null)
                {
                    grave.Add(new GraveData { name = name, cause = 0, floor = floor, id = obj.ObjectId });
                }
                else
                {
                    Debug.Log("サーバーエラー");
                }
                waiting = false;

            });
            return new WaitWhile(() => waiting);
        }
        

        /// <summary>
        /// Works as a recursive chain in which each save callback starts the next index, so records
        /// are created strictly in order. A failed save retries the same index with no limit. Floor
        /// is i / 3 + 1, so i = 0 to 2 go to floor 1 and i = 296 goes to floor 99.
        /// </summary>
        public void SaveInit(int i, List<string> ids)
        {
            NCMBObject grave = new NCMBObject("Grave");

            Debug.Log("登録 " + (i / 3 + 1));

            grave["Floor"] = i / 3 + 1;
            grave["Name"] = string.Empty;
            grave["Cause"] = 0;

            grave.SaveAsync((error) =>
            {
                if (error != null)
                {
                    SaveInit(i, ids);
                }
                else
                {
                    // 配列に墓ID保存
                    ids.Add(grave.ObjectId);

                    // After index 296, the collected ids are written to two CSV files.
                    if (i + 1 < 297)
                    {
                        // 再帰させる
                        SaveInit(i + 1, ids);
                    }
                    else
                    {
                        Debug.Log("完了");
                        string csv = string.Empty;
                        int n = 0;
                        foreach (string s in ids)
                        {
                            csv = csv + (string.Empty + n++) + "," + s + "\n";
                        }
                        NKTextMan textMan = new NKTextMan();
                        textMan.saveText("/CSV/GraveID.csv", csv);
                        textMan.saveText("/CSV_Debug/GraveID.csv", csv);
                    }
                }
            }
            );
        }
        /// <summary>
        /// Starts two independent request chains: one loads or registers this player's score
        /// record, and the other counts higher scores and logs the top five and the scores around
        /// that rank. Their callbacks are not ordered against each other.
        /// </summary>
        public void fetch()
        {
            Debug.Log("サーバーからハイスコアを取得 ID=" + ObjectID);
            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("HighScore");
            query.WhereEqualTo(OBJECT_ID, ObjectID);
            query.FindAsync((objList, e) =>
            {
                if (e == null)
                {

                    // 該当したプレイヤースコアオブジェクトが0だったら//ハイスコアが未登録だったら
                    if (objList.Count == 0)
                    {
                        Debug.Log("ハイスコアが未登録だったら");

                        // No record exists yet, so one is registered and its id is stored when the
                        // save returns; score is set to 0 before that callback runs.
                        var obj = new NCMBObject("HighScore");
                        obj["Name"] = "Qualeza" + this.name;
                        obj["Score"] = 0;
                        obj["Death"] = 2;

                        obj.SaveAsync((NCMBException error) =>
                        {
                            ObjectID = obj.ObjectId;
                            Debug.Log("登録" + ObjectID);
                        });

                        Debug.Log("処理終わり");
                        score = 0;
                    }
                    else
                    {
                        // Keeps the server's Score and Death so that a later save writes them back
                        // with any changes.
                        score = System.Convert.ToInt32(objList[0]["Score"]);
                        death = System.Convert.ToInt32(objList[0]["Death"]);
                        Debug.Log("score " + score);
                    }
                }
                else
                {
                    Debug.Log("サーバーエラー");
                }
            });

            //ranking
            int pScore = score;
            int currentRank = 0;

            NCMBQuery<NCMBObject> rankQuery = new NCMBQuery<NCMBObject>("HighScore");
            rankQuery.WhereGreaterThan("Score", pScore);     // 自分の score より大きいものを検索
            // Rank is the count of records with a higher Score plus one; on error, currentRank
            // stays 0.
            rankQuery.CountAsync((count, error) =>
            {
                if (error != null) { }
                else
                {
                    currentRank = count + 1;    // スコアカウントの個数 +1 = 自分の順位
                }
                Debug.Log("currentRank " + currentRank);

                // Both follow-up queries start inside the count callback so that they can use
                // currentRank.
                NCMBQuery<NCMBObject> topQuery = new NCMBQuery<NCMBObject>("HighScore");
                topQuery.OrderByDescending("Score");  // 高い順に
                topQuery.Limit = 5;    // トップ5取得

                topQuery.FindAsync((objList, e1) =>
                {
                    if (e1 != null) { }
                    else
                    {
                        foreach (NCMBObject obj in objList)
                        {
                            int sc = System.Convert.ToInt32(obj["Score"]);
                            string name = System.Convert.ToString(obj["Name"]);
                            Debug.Log("Score " + sc + " " + name);
                        }
                    }
                });

                // 自分の周囲3人
                int belowPlayerNumber = 2;
                // Skips to two places above this rank, clamped at 0: rank 5 skips 2 and lists
                // ranks 3 to 7, while rank 3 or better starts from the top.
                int numSkip = currentRank - belowPlayerNumber - 1;   // 2つ下、1つ下、しかしskipは0始まりなので1を引く
                if (numSkip < 0) numSkip = 0;   // ランクが3位以内だったら調整(2/2)

                NCMBQuery<NCMBObject> aroundQuery = new NCMBQuery<NCMBObject>("HighScore");
                aroundQuery.OrderByDescending("Score");   // 上と同じ
                aroundQuery.Skip = numSkip;   // skip
                aroundQuery.Limit = 5;

                aroundQuery.FindAsync((objList, e2) =>
                {
                    if (e2 != null) { }
                    else
                    {
                        Debug.Log("周囲　" + numSkip);

                        foreach (NCMBObject obj in objList)
                        {
                            int sc = System.Convert.ToInt32(obj["Score"]);
                            string name = System.Convert.ToString(obj["Name"]);
                            Debug.Log("Score " + sc + " " + name);
                        }
                    }
                });
            });
        }

        IEnumerator SendScore2()
        {
            yield return null;
        }
    }
}
