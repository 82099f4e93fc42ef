/*
 * Plays a timed audio sequence through the shared AudioManager: four real-time seconds after Start
 * it loads the config, plays the "OP" BGM and calls OnFadeOutBGM. It also declares an attribute
 * that takes a type and stores nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;




public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {

    }
}



public class SoundExp : MonoBehaviour
{

    private int testIntValue;

    private int testInt
    {
        get
        {
            return this.testIntValue;
        }
        set
        {
            this.testIntValue = value;
            
        }
    }
    int a = 2;


    void Awake()
    {
        // Through the property, testInt goes from its default 0 to 6.
        testInt++;
        testInt += 2;
        testInt += 3;
    }

    IEnumerator Start()
    {
        // Realtime waits ignore Time.timeScale, so this delay still runs while the game is paused.
        yield return new WaitForSecondsRealtime(3);

        yield return new WaitForSecondsRealtime(1);
        AudioManager.Instance.LoadConfig();

        AudioManager.Instance.OnPlayBGM("OP", 1);
        AudioManager.Instance.OnFadeOutBGM(3,false);

        yield return new WaitForSecondsRealtime(1);

        yield return new WaitForSecondsRealtime(1.5f);

    }
    


    // Update is called once per frame
    void Update()
    {

    }


}
