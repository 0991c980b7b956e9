using UnityEngine;
using UnityEngine.UI;


public class Slider : MonoBehaviour
{
    public GameObject minGameObject;
    public GameObject maxGameObject;
    public GameObject barGameObject;
    
    /// <summary>
    /// Sets the slider bar position
    /// </summary>
    /// <param name="p">Input value from 0 to 1</param>
    public void SetPercentage(float p)
    {
        // Linear interpolation without clamping, so p outside 0..1 places the bar beyond min or
        // max; p = 0.5 puts it midway.
        barGameObject.transform.position = p * (maxGameObject.transform.position - minGameObject.transform.position) + 
            minGameObject.transform.position;
    }
}
