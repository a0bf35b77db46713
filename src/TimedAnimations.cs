using UnityEngine;

public class TimedAnimations : MonoBehaviour
{
    Animator animator;

    public float Timer;//Used for animation looping
    public float PauseTime;//Time between animation plays

    void Start()
    {
        animator = GetComponent<Animator>();//Get the animator for the alert
    }

    void Update()
    {
        //Use this for animation looping

        Timer += Time.deltaTime;

        // Plays once every 1 + PauseTime seconds; for example, PauseTime 2 gives a play every 3
        // seconds.
        if (Timer > 1 + PauseTime)
        {
            Timer = 0;
            animator.Play("PlayOnce");
        }
    }

}
