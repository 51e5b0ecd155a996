using UnityEngine;

/// <summary>
/// Empty component with no behaviour; both Unity callbacks are left blank.
/// </summary>
public class Pause_object : MonoBehaviour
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
