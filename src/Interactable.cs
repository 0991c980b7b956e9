using UnityEngine;

/// <summary>
/// Base for touchable objects; Interact returns whether the touch was handled, false here.
/// </summary>
public class Interactable : MonoBehaviour
{
    public float maxRange = 0.5f;
    public string tooltip = "";
    public AudioSource sfx = null;

    public virtual bool Interact()
    {
        //This is a virtual function made to be overriden, code goes here if you want somthing to happen when player interacts with this object
        return false;
    }
}
