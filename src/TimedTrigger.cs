/*
 * While the script is active, calls OnActivate again every delay seconds, counting from Start.
 */
using UnityEngine;

public class TimedTrigger : ScriptTrigger
{
    public float delay = 1f;
    protected float startTime;

    protected void Start()
    {
        startTime = Time.time;
    }

    void FixedUpdate()
    {
        if (isScriptActive == true)
        {
            if (Time.time - startTime >= delay)
            {
                // Restarting the clock here makes it repeat instead of firing on every step.
                startTime = Time.time;
                OnActivate();
            }
        }
    }
}
