using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Only holds references for one coach display; it has no behaviour.
/// </summary>
public class UICoachs : MonoBehaviour
{
    public Image img_Target;
    public GameObject cup;
    public Text txt_Round;
    public Image img_Coach;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
