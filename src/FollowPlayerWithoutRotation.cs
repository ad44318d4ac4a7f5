using UnityEngine;

/// <summary>
/// Lässt ein GameObject der Position des Players folgen, ohne dessen Rotation zu übernehmen.
/// </summary>
public class FollowPlayerWithoutRotation : MonoBehaviour
{
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Copies only the position every frame, so this object's own rotation is never changed.
        // The player must be assigned in the inspector.
        transform.position = player.transform.position;
    }
}
