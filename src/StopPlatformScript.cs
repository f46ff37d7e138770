/*
 * Steps a platform through four animation stages, one per Player entry into its trigger. It resets
 * when LevelDataScript fires myMultiDelegate. After each step, ready stays false until PotelPush
 * or the reset sets it again.
 */
using UnityEngine;

public class StopPlatformScript : MonoBehaviour
{
    public enum state
    {
        start,
        base1,
        base2,
        base3,
        finish
    }

    public Animator platformAnim;
    public LevelDataScript levelData;
    public string nameFirstAnim;

    public state currState;

    public bool ready = true;

    // Use this for initialization
    private void Start()
    {
        currState = state.start;
        // levelData must be assigned before Start. Each reset broadcast schedules LateReset one
        // second later.
        levelData.myMultiDelegate += ResetAnim;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void ResetAnim()
    {
        Invoke("LateReset", 1f);
    }

    private void LateReset()
    {
        // Rewinds to the first clip at time 0, then disables the animator after 0.1 s so it holds
        // that pose. Entries are accepted again only after 2 s.
        platformAnim.Play(nameFirstAnim, 0, 0f);
        Invoke("LateDisabled", 0.1f);
        Invoke("LateReady", 2f);
        currState = state.start;
    }

    private void LateDisabled()
    {
        platformAnim.enabled = false;
    }

    private void LateReady()
    {
        ready = true;
    }

    public void StopAnim()
    {
    }

    public void PotelPush(int value)
    {
        ready = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!ready)
        {
            return;
        }
        print(other.gameObject.tag);
        if (other.gameObject.tag == "Player")
        {
            ready = false;
            // From finish no branch matches, so a player entry only clears ready until the next
            // reset.
            if (currState == state.start)
            {
                currState = state.base1;
                platformAnim.enabled = true;
                platformAnim.CrossFade("firstBase7", 0.2f);
            }
            else if (currState == state.base1)
            {
                currState = state.base2;
                platformAnim.CrossFade("secondBase7", 0.2f);
            }
            else if (currState == state.base2)
            {
                currState = state.base3;
                platformAnim.CrossFade("thirdBase7", 0.2f);
            }
            else if (currState == state.base3)
            {
                currState = state.finish;
                platformAnim.CrossFade("lastBase7", 0.2f);
            }
        }
    }
}
