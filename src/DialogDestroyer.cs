using UnityEngine;

/// <summary>
/// The number stays 0 until SetNumber is called.
/// </summary>
public class DialogDestroyer : MonoBehaviour
{
    private int smithNo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetNumber(int num)
    {
        smithNo = num;
    }

    public int GetNumber()
    {
        return smithNo;
    }

    /// <summary>
    /// The sound is requested before this object is destroyed.
    /// </summary>
    public void DialogDestroy()
    {
        SoundManager.Instance.PlaySE(1);
        Destroy(this.gameObject);
    }
}
