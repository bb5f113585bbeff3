using UnityEngine;

/// <summary>
/// Marker only; detectors recognise walls by this component.
/// </summary>
public class MurScript : MonoBehaviour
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
