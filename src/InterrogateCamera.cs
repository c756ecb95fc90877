using UnityEngine;

/// <summary>
/// Turns the room camera on while the player is inside this trigger and off when they leave.
/// </summary>
public class InterrogateCamera : MonoBehaviour
{
    [SerializeField] private GameObject roomCam;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        roomCam.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Matches the exact tag "Player"; other colliders are ignored.
        if (other.tag == "Player")
        {
            roomCam.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            roomCam.SetActive(false);
        }
    }
}
