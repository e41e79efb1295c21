/*
 * Gives press feedback on plain buttons: a press adds 0.1 to the scale and fades this object's
 * Image to half alpha, and release undoes both and plays the click when Sound is 1. The Pass
 * variants do the same without sound, and only while GameController.doubleCardPlayer is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressButton2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MoveDownButton()
    {
        // Scale steps are relative, so each press needs exactly one release to restore the
        // original size.
        transform.localScale = new Vector3(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f, 1);
        GetComponent<Image>().CrossFadeAlpha(0.5f, 0.1f, true);
    }

    public void MoveUpButton()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            SoundManager.Instance.buttonClick.Play();
        }
        transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, 1);
        GetComponent<Image>().CrossFadeAlpha(1, 0.1f, true);
    }

    public void MoveDownButtonPass()
    {
        if (GameController.doubleCardPlayer)
        {
            transform.localScale = new Vector3(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f, 1);
            GetComponent<Image>().CrossFadeAlpha(0.5f, 0.1f, true);
        }       
    }

    public void MoveUpButtonPass()
    {
        if (GameController.doubleCardPlayer)
        {
            transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, 1);
            GetComponent<Image>().CrossFadeAlpha(1, 0.1f, true);
        }        
    }
}
