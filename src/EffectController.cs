/*
 * Plays a one-off effect: Effect spawns the effector prefab at point and fires the Animator
 * trigger named by key.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{
    public GameObject effector;
    Animator anim;

    void Start()
    {
        
    }

    public void Effect(string key, Vector2 point)
    {
        GameObject effect = (GameObject)Instantiate(effector, (Vector3)point, Quaternion.identity);
        effect.GetComponent<Animator>().SetTrigger(key);
    }
}
