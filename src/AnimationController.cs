/*
 * Forwards sprite, animation and sound requests to this object's own components: it swaps the
 * SpriteRenderer sprite from the sprites array, sets Animator triggers and bools by name, and
 * plays numbered sound effects.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private Animator anim;
    public Sprite[] sprites = new Sprite[5];

    private void Awake()
    {
        anim = this.GetComponent<Animator>();
    }

    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    public void SetSprite(int i)
    {
        this.GetComponent<SpriteRenderer>().sprite = this.sprites[i];
    }

    public void SetAnimTrigger(string t)
    {
        anim.SetTrigger(t);
    }

    public void SetAnimBool(string n, bool b)
    {
        anim.SetBool(n, b);
    }

    public void PlaySound(int num)
    {
        SoundManager.Instance.PlaySE(num);
    }
}
