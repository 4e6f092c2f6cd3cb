/*
 * Spawns flying fragments and then removes itself. isTapped creates num copies of Piece at this
 * position, each with a random Rigidbody2D velocity, and then destroys this object. Meanwhile,
 * Update fires the Dissapier trigger once dissapierTime has passed.
 */
using UnityEngine;

public class BreakController : MonoBehaviour
{
    public GameObject Piece;    //壊れる個々の破片
    float dissapierTime = 0.65f;    //破片を消す時間
    float maintainTime = 0.0f;      //継続時間
    float[] dirX = new float[4]{-150f, -100f, 100f, 150f}; //破片の飛び方のパターン
    float[] dirY = new float[4]{50f, 100f, 150f, 200f};
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }
    
    void Update()
    {
        maintainTime += Time.deltaTime;
        // From 0.65 seconds on, the trigger is set again on every frame for as long as the object
        // exists.
        if(maintainTime >= dissapierTime)
        {
            anim.SetTrigger("Dissapier");
        }
    }

    public void isTapped(int num)
    {
        for(int i = 0; i < num; i++)
        {
            int Rand1 = Random.Range(0, 4);    //破片生成ごとに飛び方をずらす
            int Rand2 = Random.Range(0, 4);
            GameObject cp = (GameObject)Instantiate(Piece, this.transform.position, Quaternion.identity);
            // Each axis picks one of four values on its own, so there are 16 possible velocities;
            // for example, Rand1 0 and Rand2 3 give (-150, 200). Piece needs a Rigidbody2D.
            cp.GetComponent<Rigidbody2D>().velocity = new Vector2(dirX[Rand1], dirY[Rand2]);
        }
        // The object is destroyed even when num is 0 or less and no fragment was made.
        DestroyThis();
    }

    /// <summary>
    /// 破裂する石の削除
    /// </summary>
    public void DestroyThis()
    {
        Destroy(this.gameObject);
    }
}
