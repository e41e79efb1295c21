using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One card's view and data. notUpCard is the back cover, active while face down; isUpCard marks a
/// card the player may play.
/// </summary>
public class UICart : MonoBehaviour
{
    public static UICart instance;
    public Text txt_Score;
    public Text txt_NamePlayer;
    public Text txt_NumberCartOfCountry;
    public Text txt_Country;
    public Image img_HeadPlayer;
    public Image img_Flag;
    public Image img_BoxLegend;
    public int scoreCard;
    public GameObject notUpCard;
    public GameObject gob_Legend;
    public bool isUpCard;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    public void Update()
    {
    }
}
