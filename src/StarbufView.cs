/*
 * Caches the attached Animator on wake; Close destroys this component's whole GameObject.
 */
using UnityEngine;

public class StarbufView : MonoBehaviour
{


    Animator animator;


    // Use this for initialization
    public void Awake()
    {
        animator = GetComponent<Animator>();
    }


    public void Close() {
        Destroy(gameObject);
    }


}
