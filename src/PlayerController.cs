/*
 * Wraps the player's Animator so other scripts can fire triggers and set bools by name, and keeps
 * the stamina read from PlayerData when the object wakes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    Animator anim;

    int maxStamina;
    int stamina;
    bool started = false;

    /// <summary>
    /// Stamina is copied as an int in Awake, so later changes to PlayerData are not seen here.
    /// </summary>
    private void Awake()
    {
        maxStamina = PlayerData.Instance.Stamina;
        stamina = PlayerData.Instance.Stamina;
    }

    // Start is called before the first frame update
    void Start()
    {
        // anim is only set here, so trigger methods called before Start would find it null.
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void isTapped()
    {
        anim.SetTrigger("Attack");
    }

    public int GetStamina()
    {
        return stamina;
    }

    public void SetAnim(string trigger)
    {
        anim.SetTrigger(trigger);
    }

    public void SetAnimBool(string name,bool b)
    {
        anim.SetBool(name, b);
    }

    public void Clear()
    {
        anim.SetTrigger("Clear");
    }

    public void LastAttack()
    {
        anim.SetTrigger("Last");
    }

    public void StartAction()
    {
        anim.SetBool("Started", true);
    }

    public void Rush1Reset()
    {
        anim.SetBool("Rush1",false);
    }

    public void Rush2Reset()
    {
        anim.SetBool("Rush2", false);
    }

    public void PlaySound(int num)
    {
        SoundManager.Instance.PlaySE(num);
    }
}
