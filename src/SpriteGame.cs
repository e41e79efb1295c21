using UnityEngine;

/// <summary>
/// Holds the game's pictures: a portrait per coach, named after the coach, and per country its flag, named after the
/// country, followed by its players, each named "NN_Name" (score, one separator, name).
/// </summary>
public class SpriteGame : MonoBehaviour
{
    public static SpriteGame instance;

    public Sprite[] coachs;

    public Sprite[] spr_Italia, spr_Spain, spr_England, spr_Argentina, spr_Germany, spr_Brazil, spr_France, spr_Netherland,
        spr_Croatia, spr_Belgium, spr_Portugal, spr_Ireland, spr_Russia, spr_Czech, spr_Uruguay, spr_Sweden, spr_Mali,
        spr_Ivorycoast, spr_Mexico, spr_Colombia, spr_Australia, spr_Senegal, spr_Cameroon, spr_Morroco, spr_Greece,
        spr_Israel, spr_Japan, spr_Turkey, spr_Poland, spr_Switzerland, spr_Canada, spr_Denmark, spr_Latvia, spr_Togo,
        spr_Scotland, spr_USA, spr_Angola;

    void Awake()
    {
        instance = this;
    }
}
