/*
 * Waits three seconds of scaled time, then loads the scene at build index 3 asynchronously and
 * polls each frame until it finishes; Start also resets a time scale of zero so the wait can
 * elapse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loadding : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(waitLoadAsync());

        if (Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
    }

 
    void Update()
    {
        
    }

    IEnumerator LoadAsync()
    {
        
        AsyncOperation operation = SceneManager.LoadSceneAsync(3);

        while (!operation.isDone)
        {
            yield return null;
        }
    }

    IEnumerator waitLoadAsync()
    {
        yield return new WaitForSeconds(3.0f);

        StartCoroutine(LoadAsync());
         
    }

}
