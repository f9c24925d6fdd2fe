/*
 * Tags itself on Awake, then keeps itself only if it is the sole object with that tag: a duplicate
 * destroys itself, and the survivor persists across scene loads. addParent moves objects under it
 * so they persist too.
 */
using UnityEngine;

public class DontLoadDestroyPool : SingletonMono<DontLoadDestroyPool>
{
    public const string TAG_NAME = "DontLoadDestroyPool";

    private void Awake()
    {
        this.gameObject.tag = TAG_NAME;
        var gos = GameObject.FindGameObjectsWithTag (TAG_NAME);

        if (gos.Length != 1)
        {
            Destroy (this.gameObject);
        }
        else
        {
            DontDestroyOnLoad (this.gameObject);
        }
    }

    public void addParent(GameObject go)
    {
        go.transform.parent = this.transform;
    }
}
