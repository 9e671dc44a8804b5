using UnityEngine;
using UnityEngine.UI;
using UnityEngine.iOS;

/// <summary>
/// Has no behaviour: both Unity callbacks below are empty.
/// </summary>
public class Size : MonoBehaviour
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
