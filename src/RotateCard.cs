/*
 * Flips a card in two quarter turns around Y: StartRotate turns the front from 0 to 90 degrees,
 * edge-on, then its finish hides the front, shows the back at 270 and turns it to 360. The second
 * finish swaps front and back, so the next StartRotate flips back, and calls onFinish. Front and
 * Back must be set first.
 */
using UnityEngine;

public class RotateCard : MonoBehaviour {
    private GameObject front;
    private GameObject back;

    private Quaternion rotFront = Quaternion.Euler(new Vector3(0, 90, 0));
    private Quaternion rotBack = Quaternion.Euler(new Vector3(0, 360, 0));

    private Quaternion frontStartPos = Quaternion.Euler(Vector3.zero);
    private Quaternion backStartPos = Quaternion.Euler(new Vector3(0, 270, 0));
    public float duration = 0.25f;

    public GameObject Front {set{front = value;}}
    public GameObject Back{ set{back = value;}}

    public delegate void OnFinish(GameObject go);
    public OnFinish onFinish;

    public void StartRotate()
    {
        front.transform.localRotation = frontStartPos;
        TweenRotation ts = front.GetComponent<TweenRotation>();
        if (ts == null)
        {
            ts = front.AddComponent<TweenRotation>();
        }
        ts.ignoreTimeScale = true;
        // Clearing before adding keeps repeated flips from stacking callbacks on the reused tween;
        // ignoreTimeScale lets it run when Time.timeScale is zero.
        ts.onFinished.Clear();
        ts.onFinished.Add(new EventDelegate(OnFinishRotateFront));
        TweenRotation.Begin(front, duration, rotFront).enabled = true;
    }
    private void OnFinishRotateFront()
    {
        front.SetActive(false);

        back.transform.localRotation = backStartPos;
        back.SetActive(true);
        TweenRotation ts = back.GetComponent<TweenRotation>();
        if (ts == null)
        {
            ts = back.AddComponent<TweenRotation>();
        }
        ts.ignoreTimeScale = true;
        ts.onFinished.Clear();
        ts.onFinished.Add(new EventDelegate(OnFinishRotateBack));
        TweenRotation.Begin(back, duration, rotBack).enabled = true;
    }
    private void OnFinishRotateBack()
    {
        Swap();
        if (onFinish != null)
        {
            onFinish(gameObject);
        }
    }

    private void Swap()
    {
        GameObject goTemp = front;
        front = back;
        back = goTemp;
    }
}
