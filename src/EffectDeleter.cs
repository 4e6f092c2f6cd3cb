/*
 * Delete removes the GameObject this component is attached to.
 */
using UnityEngine;

public class EffectDeleter : MonoBehaviour
{
    public void Delete()
    {
        Destroy(this.gameObject);
    }
}
