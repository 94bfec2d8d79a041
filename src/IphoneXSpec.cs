using UnityEngine;
using UnityEngine.UI;

public class IphoneXSpec : MonoBehaviour
{
    [SerializeField]
    GridLayoutGroup group;

    // Use this for initialization
    void Start ()
    {

    }

}
