/*
 * Fills a UI Dropdown with difficulty names split on '/' from one DataBase text entry. It selects
 * the stored Info.difficultyVol and writes any new choice to both Info and the PlayerPrefs key
 * "difficultyVol".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDifficulty : MonoBehaviour
{
    public Dropdown drop;
    // Start is called before the first frame update
    void Start()
    {
        var options = new List<string>();
        drop.ClearOptions();

        var selected = 0;
        var names = DataBase.dataText[1451].text.GetText().Split('/');

        foreach (var difficulty in names)
        {
            options.Add(difficulty);
        }
            
            
        // The listener is added before the options and the value are set, so assigning drop.value
        // below can fire OnDifficulty, which saves the same index again.
        drop.onValueChanged.AddListener((int value) => {
            OnDifficulty(drop);
        });


        selected = Info.difficultyVol;


        drop.AddOptions(options);

        drop.value = selected;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDifficulty(Dropdown change)
    {
        Info.difficultyVol = change.value;
        PlayerPrefs.SetInt("difficultyVol", Info.difficultyVol);
    }
}
