using UnityEngine;

public class BossPortal : MonoBehaviour
{
    public Light light;
    public float minIntensity = 0.25f;
    public float maxIntensity = 0.5f;
    private float random;

    // Start is called before the first frame update
    private void Start()
    {
        random = Random.Range(0f, 65535f);
       
    }

    // Update is called once per frame
    private void Update()
    {
        // Each portal samples its own noise row from the random offset, and the 0..1 result blends
        // between min and max intensity.
        float noise = Mathf.PerlinNoise(random, Time.time);
        light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);         
    }

    // Entering the portal starts the boss fight at the boss spawn, as resetWorld does on boss days.
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Gamemanager gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
            gamemanager.startBossMode();
            other.transform.position = gamemanager.PlayerBossSpawn.position;
        }
    }
}
