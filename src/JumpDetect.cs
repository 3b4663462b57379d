using UnityEngine;
using EduUtils.Common;
using EduUtils.Visual;
using DG.Tweening;

public class JumpDetect : MonoBehaviour
{
	public JepuRuning reference;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
	    // Contact with anything not named "jepu" counts as a landing and lets the runner jump
	    // again.
	    if (!other.gameObject.name.Contains("jepu"))
	    {
		    reference.backToWalk();
	    }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
