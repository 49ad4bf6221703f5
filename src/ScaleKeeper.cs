/*
 * Counteracts scale changes of a reference object, by default the parent, so this object keeps its
 * starting scale. Each Update divides the reference's starting scale by its current scale and
 * applies that ratio to this object's own starting scale.
 */
using UnityEngine;


public class ScaleKeeper : MonoBehaviour
{
    public GameObject KeepFrom;

    private Vector3 mOriSelfScale;
    private Vector3 mOriKeepFromScale;


    void Awake()
    {
        mOriSelfScale = gameObject.transform.localScale;

        if (!KeepFrom && gameObject.transform.parent)
        {
            KeepFrom = gameObject.transform.parent.gameObject;
        }

        mOriKeepFromScale = KeepFrom ? KeepFrom.transform.localScale : Vector3.one;
    }

    void Update()
    {
        if (KeepFrom)
        {
            Vector3 curKeepFromScale = KeepFrom.transform.localScale;
            Vector3 selfScale = new Vector3();
            // Example: the reference grows from 1 to 2 on x and this object's starting x is 1,
            // giving 1 / 2 * 1 = 0.5.
            selfScale.x = mOriKeepFromScale.x / curKeepFromScale.x * mOriSelfScale.x;
            selfScale.y = mOriKeepFromScale.y / curKeepFromScale.y * mOriSelfScale.y;
            selfScale.z = mOriKeepFromScale.z / curKeepFromScale.z * mOriSelfScale.z;

            gameObject.transform.localScale = selfScale;
        }
        else
        {
            // With no reference, or once the reference is destroyed, the starting scale is
            // restored.
            gameObject.transform.localScale = mOriSelfScale;
        }
    }
}
