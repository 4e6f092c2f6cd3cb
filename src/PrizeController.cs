/*
 * Spawns prize objects and records each dropped item number in gotItem at index memory. Start
 * reads the stage number and any bonuses from PlayerData; PopPrize then decides, for each prize,
 * whether it drops, which rank band it falls in and which item of that band, and launches the
 * matching prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizeController : MonoBehaviour
{
    public DropTable drop;
    public GameObject[] prizes = new GameObject[3];
    public Items items;

    private List<int> picked = new List<int>();
    public int[] gotItem = new int[50];
    public int memory;

    int tableNum;
    int srBonus;
    int rewardBonus;

    // Start is called before the first frame update
    void Start()
    {
        tableNum = PlayerData.Instance.GoingStageNo;

        if(PlayerData.Instance.EquipAcce == 2)
        {
            srBonus = (int)PlayerData.Instance.AcceEffect[PlayerData.Instance.EquipAcce];
        }

        if(PlayerData.Instance.rewardEffectNum == 2)
        {
            rewardBonus = 30;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PopPrize(int num)
    {
        for (int cnt = 0; cnt < num; cnt++)
        {
            GameObject obj = null;

            // Only ran values 4 to 9 drop, a 6 in 10 chance per prize; the rest spawn nothing.
            int ran = Random.Range(0, 10);

            if (ran > 3)
            {
                int prob = Random.Range(0, 1000);

                foreach (DropTable.Param param in drop.sheets[tableNum].list)
                {
                    // With no bonus, prob 0-749 selects rank A rows, 750-989 rank B and 990-999
                    // rank C; a total bonus of 30 lowers both cuts to 720 and 960, moving 30 in
                    // 1000 from A to C.
                    if (prob < 750 - (srBonus + rewardBonus) && param.DropRank == "A")
                    {
                        picked.Add(param.ItemNo);
                    }
                    if (prob >= 750 - (srBonus + rewardBonus) && prob < 990 - (srBonus + rewardBonus) && param.DropRank == "B")
                    {
                        picked.Add(param.ItemNo);
                    }
                    if (prob >= 990 - (srBonus + rewardBonus) && param.DropRank == "C")
                    {
                        picked.Add(param.ItemNo);
                    }
                }

                if (picked.Count == 0)
                {
                    continue;
                }

                int pickedRan = Random.Range(0, picked.Count);

                // ItemNo indexes items sheet 0 directly, and that item's Rank picks the prefab.
                switch (items.sheets[0].list[picked[pickedRan]].Rank)
                {
                    case "N":
                        obj = Instantiate(prizes[0], prizes[0].gameObject.transform.position, Quaternion.identity);
                        break;
                    case "R":
                        obj = Instantiate(prizes[1], prizes[1].gameObject.transform.position, Quaternion.identity);
                        break;
                    case "SR":
                        obj = Instantiate(prizes[2], prizes[2].gameObject.transform.position, Quaternion.identity);
                        break;
                }

                gotItem[memory] = picked[pickedRan];
                memory++;

                int dir = Random.Range(0, 2);
                int pow = Random.Range(1, 5);
                int rPow = Random.Range(0, 100);

                // dir 0 throws right at 45-180 with upward 10-109; dir 1 throws left or slightly
                // right at -90 to 9 with upward 10-40.
                if (dir == 0)
                {
                    obj.GetComponent<Rigidbody2D>().velocity = new Vector2(90 * pow / 2, 10 + rPow);
                }
                else
                {
                    obj.GetComponent<Rigidbody2D>().velocity = new Vector2(-90 + rPow, 10 * pow);
                }

                // picked is shared across prizes, so it is emptied after each drop; the continue
                // above only runs when it is already empty.
                picked.Clear();
            }
        }
    }
}
