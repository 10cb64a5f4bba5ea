using UnityEngine;

public class EncounterChange : DropRate
{
    public GameObject change;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
