using UnityEngine;

/// <summary>
/// Put on obstacles; on contact with the runner it reports to the main script, chosen by this
/// object's name.
/// </summary>
public class JepuCollAndAnim : MonoBehaviour
{
    public JepuRuning mainReference;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(gameObject.name.Contains("Eggs") && other.gameObject.name.Contains("jepu"))
        {
            Debug.Log(gameObject.name);
            mainReference.hitEgg(gameObject);
            // Sets stopped on the main script after reporting the egg hit.
            mainReference.stopped = true;
            
        }
        else if(gameObject.name.Contains("sunike") && other.gameObject.name.Contains("jepu"))
        {
            mainReference.hitSuni(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
