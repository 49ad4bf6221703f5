/*
 * On Awake, shows the string Utils.GetString returns for txtId in this object's UILabel, ignoring
 * any exception.
 */
using UnityEngine;

public class FixedText : MonoBehaviour
{
    public int txtId;

    public void Awake()
    {
        UILabel label = this.gameObject.GetComponent<UILabel>();
        try
        {
            string str = Utils.GetString(txtId);
            label.text = str;
        }
        catch(System.Exception e)
        {

        }        
    }
}
