/*
 * Places a swinging bomb at a random x at least 4 units inside each screen edge. After a random
 * delay it plays one of three swing animations at the row's rotate speed.
 */
using UnityEngine;

public class SwingBomb : BaseBlock
{
    public Animator myAnim;

    public override void Init()
    {
        float minPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 4;
        float maxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 4;

        minPos = (float)System.Math.Truncate(minPos * 100) * 0.01f;
        maxPos = (float)System.Math.Truncate(maxPos * 100) * 0.01f;

        transform.localPosition = new Vector3(UnityEngine.Random.Range(minPos, maxPos + 0.1f), 0);

        gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);

        // Delay is 0 to 1.4 seconds in 0.1 steps.
        Invoke("PlayAnimation", UnityEngine.Random.Range(0, 15) * 0.1f);
    }

    public override void Release()
    {
        gameObject.SetActive(false);
        // Returns the animator to its idle state for reuse.
        myAnim.Play("Wating");
    }

    public void PlayAnimation()
    {
        string animation = "SwingBomb" + UnityEngine.Random.Range(1, 4);
        myAnim.PlayInFixedTime(animation);

        myAnim.speed = blockParent.currentBlockData.rotateSpeed;
    }
}
