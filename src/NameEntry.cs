/*
 * Copies the input field's text into the static str every frame, substituting a fixed default name
 * when the field is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameEntry : MonoBehaviour
{
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private Text text;
    public static string str = "dango";
    public void Update()
    {
        str = inputField.text;
        if (str == string.Empty)
        {
            str = "ライア（女）";
        }
    }
}
