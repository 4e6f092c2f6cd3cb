/*
 * Moves a collectible gem: after 0.7 seconds it moves toward the object tagged Player at 1500
 * units per second, and on touching it reports its own tag to GameManager.PlusPrize and destroys
 * itself.
 */
using UnityEngine;

public class GemController : MonoBehaviour {

	//移動中のプレイヤーを追従するプログラム。
	//Playerのタグが付いたオブジェクトを取得
	private GameObject Player;
	//毎フレームごとに経過時間を積もらせていく変数
	private float maintainTime;
	//追従を開始するまでの時間
	private float dissapierTime = 0.7f;
	//移動する速度
	private float speed = 1500f;

	void Start () {
		//タグが "Player" のオブジェクトを取得
		Player = GameObject.FindWithTag("Player");
	}
	
	void Update () {
		maintainTime += Time.deltaTime;
		if (maintainTime >= dissapierTime) {
			float step = Time.deltaTime * speed;
			transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, step);
		}
	}

	void OnTriggerEnter2D (Collider2D col){
		if (col.gameObject.tag == "Player") {
			SoundManager.Instance.PlaySE(13);
			GameObject GameController = GameObject.FindGameObjectWithTag("GameController");
			GameController.GetComponent<GameManager>().PlusPrize(gameObject.tag);
			Destroy(gameObject);
		}
	}
}
