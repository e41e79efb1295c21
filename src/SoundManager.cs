/*
 * Keeps one audio holder across scenes: the first instance survives scene loads, later duplicates
 * destroy themselves, and the Sound setting is stored with default 1.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioSource buttonClick, refereeStartGame, refereeEndGame, win, lost, splitCards, splitCardStart;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        int sound = PlayerPrefs.GetInt("Sound", 1);
        PlayerPrefs.SetInt("Sound", sound);
    }
}
