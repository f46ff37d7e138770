/*
 * Puts an enemy to sleep by switching its renderers to a grey shader, freezing its animator and
 * playing particles. Waking restores the shader that Start picked from currShader and re-enables
 * the animator.
 */
using UnityEngine;

public class SleepScript : MonoBehaviour
{
    public enum type
    {
        normal,
        outline,
        rim
    };

    public ParticleSystem particlesSleep;
    public Renderer[] allRend;
    public bool sleep;
    public Animator myAnim;
    public type currShader = type.normal;
    private Shader myShader;

    private void Awake()
    {
        // Falls back to child MeshRenderers only when none were assigned in the inspector.
        if (allRend.Length == 0)
            allRend = GetComponentsInChildren<MeshRenderer>();
    }

    private void Start()
    {
        if (currShader == type.normal)
        {
            myShader = RenderStaticScript.SHADER_NORMAL;
        }
        else if (currShader == type.outline)
        {
            myShader = RenderStaticScript.SHADER_NORMAL_OUTLINE;
        }
        else if (currShader == type.rim)
        {
            myShader = RenderStaticScript.SHADER_RIM_SPECULAR;
        }
    }

    public void DisableEnemy()
    {
        for (int i = 0; i < allRend.Length; i++)
        {
            allRend[i].material.shader = RenderStaticScript.SHADER_GREY;
        }

        if (myAnim)
        {
            // Jumps to state 0 and disables the animator 0.1 s later, giving it time to apply that
            // state before it stops.
            myAnim.Play(0);

            Invoke("LateDisable", 0.1f);
        }

        particlesSleep.Play();
        sleep = true;
    }

    private void LateDisable()
    {
        myAnim.enabled = false;
    }

    public void EnableEnemy()
    {
        // Cancels a pending LateDisable so that a quick wake is not followed by the animator
        // switching off.
        CancelInvoke();
        for (int i = 0; i < allRend.Length; i++)
        {
            allRend[i].material.shader = myShader;
        }

        if (myAnim)
        {
            myAnim.enabled = true;
        }

        particlesSleep.Stop();
        sleep = false;
    }
}
