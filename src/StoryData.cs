using UnityEngine;

/// <summary>
/// Has no fields or logic, so attaching it has no effect.
/// </summary>
public class StoryData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
