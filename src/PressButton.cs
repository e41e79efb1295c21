/*
 * Gives press feedback on a card: while it is up and the player may play, a press grows it by 0.1
 * and fades the first Image on it or its children to half alpha, and release reverses both.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressButton : MonoBehaviour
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
        // Press and release each check the guard, so if either flag changes between them the 0.1
        // scale step is left in place.
        if (GetComponent<UICart>().isUpCard && GameController.isPlayerUpCard)
        {
            transform.localScale = new Vector3(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f, 1);
            GetComponentInChildren<Image>().CrossFadeAlpha(0.5f, 0.1f, true);             
        }         

    }

    public void MoveUpButton()
    {
        if (GetComponent<UICart>().isUpCard && GameController.isPlayerUpCard)
        {
            transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, 1);
            GetComponentInChildren<Image>().CrossFadeAlpha(1.0f, 0.1f, true);
        }
    }
}
