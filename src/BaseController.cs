using UnityEngine;

/// <summary>
/// Base of the two scene controllers (home and game).
/// </summary>
public class BaseController : MonoBehaviour
{
    protected virtual void Awake()
    {
        Debug.Log(GetType().Name + " Awake");
    }
}
