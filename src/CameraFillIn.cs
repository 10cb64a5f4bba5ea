using UnityEngine;
using UnityEngine.UI;

//カメラの不足を補う
public class CameraFillIn : MonoBehaviour
{
}
