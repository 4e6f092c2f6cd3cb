/*
 * Destroys its object once no camera renders it any more.
 */
using UnityEngine;

public class InvisibleObj : MonoBehaviour {

		void OnBecameInvisible () {
				Destroy (gameObject);
		}
}
