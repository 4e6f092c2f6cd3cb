/*
 * Tracks a wall's remaining hardness, drives its crack stages, debris and prize drops, and plays
 * the shake and final break. Awake takes Hardness from the current stage's StageData row; each
 * SetHardness call subtracts damage and fires every 20% threshold it passes, once each, flagging
 * it in BreakCount. Shake sets a decaying offset that Update applies, and BreakSign starts a
 * delayed coroutine that swaps in the broken pieces and flings them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallController : MonoBehaviour
{
    public GameObject gm;
    public Sprite[] cracks = new Sprite[4];
    public GameObject Wall;
    PrizeController prize;
    public GameObject Break;
    public GameObject Crack;
    public GameObject piece;
    public GameObject[] divWalls = new GameObject[9];
    public GameObject[] objWalldivs = new GameObject[9];
    public GameObject WallDiv;
    public GameObject objWall;
    public StageData stageData;

    int hardness;
    int maxHardness;
     
    float shakePow;
    float[] dirX = new float[] { -150, -100, 100, 150 };
    float[] dirY = new float[] { 50, 100, 150, 200 };
    /// <summary>
    /// This is the amount shakePow drops each frame, so Shake(1) lasts about 10 frames.
    /// </summary>
    float shakePara = 0.1f;
    float firstShakePow = 1.0f;

    /// <summary>
    /// There is one flag per threshold (80, 60, 40 and 20 percent, then zero), so each fires only
    /// once while hardness stays below it.
    /// </summary>
    bool[] BreakCount = new bool[5];

    Vector3 objOriginPos;
    Vector3 wallOriginPos;

    private void Awake()
    {
        hardness = stageData.sheets[0].list[PlayerData.Instance.GoingStageNo].Hardness;
        maxHardness = stageData.sheets[0].list[PlayerData.Instance.GoingStageNo].Hardness;
    }

    void Start()
    {
        prize = gm.GetComponent<PrizeController>();
        wallOriginPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(shakePow > 0)
        {
            // The inner wall shakes at full strength and the outer Wall at half, each around its
            // recorded origin.
            objWall.transform.position = objOriginPos + (Vector3)Random.insideUnitCircle * shakePow;
            Wall.transform.position = wallOriginPos + (Vector3)Random.insideUnitCircle * shakePow / 2;
            shakePow -= shakePara;
            if(shakePow <= 0)
            {
                // 揺れ終わったら元の位置に戻す
                objWall.transform.position = objOriginPos;
                Wall.transform.position = wallOriginPos;
            }
        }
    }

    public int GetHardness()
    {
        return hardness;
    }

    public void SetHardness(int dmg)
    {
        hardness -= dmg;

        // With maxHardness 100, a single hit of 50 leaves 50 and runs both the 80% and 60% blocks
        // in the same call, popping 6 pieces and 3 prizes.
        if (hardness <= maxHardness * 0.8 &&  BreakCount[0] == false)
        {
            SoundManager.Instance.PlaySE(15);
            Crack.SetActive(true);
            PopPiece(2);
            prize.PopPrize(1);
            BreakCount[0] = true;
        }

        if (hardness <= maxHardness * 0.6 &&  BreakCount[1] == false)
        {
            SoundManager.Instance.PlaySE(15);
            Crack.GetComponent<SpriteRenderer>().sprite = cracks[1];
            PopPiece(4);
            prize.PopPrize(2);
            BreakCount[1] = true;
        }

        if (hardness <= maxHardness * 0.4 &&  BreakCount[2] == false)
        {
            SoundManager.Instance.PlaySE(15);
            Crack.GetComponent<SpriteRenderer>().sprite = cracks[2];
            PopPiece(6);
            prize.PopPrize(2);
            BreakCount[2] = true;
        }

        if (hardness <= maxHardness * 0.2 &&  BreakCount[3] == false)
        {
            SoundManager.Instance.PlaySE(15);
            Crack.GetComponent<SpriteRenderer>().sprite = cracks[3];
            PopPiece(8);
            prize.PopPrize(2);
            BreakCount[3] = true;
        }

        // Reaching zero only sets the last flag; the break itself runs from BreakSign.
        if(hardness <= 0 && BreakCount[4] == false)
        {
            BreakCount[4] = true;
        }
    }

    /// <summary>
    /// BreakCount is left as it is, so thresholds already passed do not fire again.
    /// </summary>
    public void ResetHardness(int num)
    {
        hardness = num;
    }

    public void PopPiece(int num)
    {
        for (int cnt = 0; cnt < num; cnt++)
        {
            // Each piece gets one of four horizontal and four vertical speeds; for example, os 0
            // and high 3 give (-150, 200).
            int os = Random.Range(0, 4);
            int high = Random.Range(0, 4);
            GameObject obj = Instantiate(piece, piece.gameObject.transform.position, Quaternion.identity);
            obj.GetComponent<Rigidbody2D>().velocity = new Vector2(dirX[os], dirY[high]);
        }
    }

    public void Shake(float power)
    {
        firstShakePow = power;
        // The origins are taken only at rest, so a shake during a shake keeps the true ones.
        if(shakePow <= 0)
        {
            objOriginPos = objWall.transform.position;
            wallOriginPos = Wall.transform.position;
        }
        shakePow = firstShakePow;
    }

    public void BreakSign()
    {
        StartCoroutine(Finish());
    }

    IEnumerator Finish()
    {
        // After one second the cracked wall is hidden, and each divWalls and objWalldivs pair at
        // the same index gets the same random velocity, so objWalldivs must be at least as long as
        // divWalls.
        yield return new WaitForSeconds(1);
        Crack.SetActive(false);
        Break.SetActive(true);
        objWall.SetActive(false);
        WallDiv.SetActive(true);

        for (int i = 0; i < divWalls.Length; i++)
        {
            int os = Random.Range(0, 4);
            int high = Random.Range(0, 4);
            objWalldivs[i].GetComponent<Rigidbody2D>().velocity = new Vector2(dirX[os], dirY[high]);
            divWalls[i].GetComponent<Rigidbody2D>().velocity = new Vector2(dirX[os], dirY[high]);
        }

        Wall.SetActive(false);
    }
}
