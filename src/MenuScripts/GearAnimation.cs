using UnityEngine;

public class GearAnimation : MonoBehaviour
{
    public bool Reversed;

    public float Speed;

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per frame, so the spin rate varies with frame rate.
        if(!Reversed)
            transform.Rotate(0, 0, Speed);
        else
            transform.Rotate(0, 0, -Speed);
    }
}
