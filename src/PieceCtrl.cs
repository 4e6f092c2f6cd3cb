using UnityEngine;

/// <summary>
/// Spins each debris piece one way at a fixed rate until it leaves the screen.
/// </summary>
public class PieceCtrl : MonoBehaviour
{

    // Start is called before the first frame update
    int i;

    void Start()
    {
        // The upper bound is exclusive, so this gives 0 or 1 and picks the spin direction once.
        i = Random.Range(0, 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (i == 0)
        {
            // The turn is per frame, so the spin speed follows the frame rate.
            transform.Rotate(0, 0, 25);
        }
        else
        {
            transform.Rotate(0, 0, -25);
        }
    }

    private void OnBecameInvisible()
    {
        // Fires once no camera renders the piece, so debris cleans itself up.
        Destroy(gameObject);
    }
}
